// Stand-in for the MatBlazor package (not served by the package registry), written from the client's uses.
// The tooltip is the browser's own: a title on a span around the child content. There is no JS, so a
// tooltip that only names a TargetId (and has no child content) renders nothing.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace MatBlazor
{
    /// <summary>Handed to the tooltip's child content, which may keep an element reference in it.</summary>
    public class ForwardRef
    {
        public ElementReference Current { get; set; }
    }

    public class MatTooltip : MatComponentBase
    {
        [Parameter] public RenderFragment<ForwardRef> ChildContent { get; set; }
        [Parameter] public string Tooltip { get; set; }
        [Parameter] public string TargetId { get; set; }
        [Parameter] public MatTooltipPosition Position { get; set; }
        [Parameter] public bool Wrap { get; set; }

        private readonly ForwardRef forwardRef = new();

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (ChildContent == null) return;
            var position = Position switch
            {
                MatTooltipPosition.Left => "mat-tooltip-left",
                MatTooltipPosition.Right => "mat-tooltip-right",
                _ => null
            };
            builder.OpenElement(0, "span");
            builder.AddMultipleAttributes(1, Attributes);
            builder.AddAttribute(2, "id", Id);
            builder.AddAttribute(3, "class", Css("mat-tooltip", position, Class));
            builder.AddAttribute(4, "style", Style);
            builder.AddAttribute(5, "title", Tooltip);
            builder.AddContent(6, ChildContent, forwardRef);
            builder.CloseElement();
        }
    }
}
