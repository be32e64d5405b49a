// Stand-in for the MatBlazor package (not served by the package registry), written from the client's uses.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace MatBlazor
{
    /// <summary>A &lt;button&gt;, or an &lt;a href&gt; when Link is set. Raises OnClick.</summary>
    public class MatButton : MatComponentBase
    {
        [Parameter] public EventCallback<MouseEventArgs> OnClick { get; set; }
        [Parameter] public RenderFragment ChildContent { get; set; }
        [Parameter] public string Label { get; set; }
        [Parameter] public string Icon { get; set; }
        [Parameter] public string TrailingIcon { get; set; }
        [Parameter] public string Link { get; set; }
        [Parameter] public string Type { get; set; }
        [Parameter] public bool Disabled { get; set; }
        [Parameter] public bool Raised { get; set; }
        [Parameter] public bool Outlined { get; set; }
        [Parameter] public bool Dense { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The classes are this stub's own, such as mat-button-raised; MatBlazor styles its
            // buttons with the mdc-button classes of Material Components for the web, such as
            // mdc-button--raised, so that package's stylesheet does not apply here.
            var css = Css("mat-button", Raised ? "mat-button-raised" : null, Outlined ? "mat-button-outlined" : null,
                Dense ? "mat-button-dense" : null, Disabled ? "mat-button-disabled" : null, Class);
            if (Link != null)
            {
                builder.OpenElement(0, "a");
                builder.AddMultipleAttributes(1, Attributes);
                // A disabled link keeps its look but has no href and raises nothing.
                builder.AddAttribute(2, "href", Disabled ? null : Link);
                builder.AddAttribute(3, "aria-disabled", Disabled ? "true" : null);
            }
            else
            {
                builder.OpenElement(0, "button");
                builder.AddAttribute(1, "type", Type ?? "button");
                builder.AddMultipleAttributes(2, Attributes);
                builder.AddAttribute(3, "disabled", Disabled);
            }
            builder.AddAttribute(4, "id", Id);
            builder.AddAttribute(5, "class", css);
            builder.AddAttribute(6, "style", Style);
            if (OnClick.HasDelegate && !Disabled) builder.AddAttribute(7, "onclick", OnClick);
            MatIcon.Render(builder, 8, Icon, "mat-button-icon");
            if (Label != null)
            {
                builder.OpenElement(9, "span");
                builder.AddAttribute(10, "class", "mat-button-label");
                builder.AddContent(11, Label);
                builder.CloseElement();
            }
            builder.AddContent(12, ChildContent);
            MatIcon.Render(builder, 13, TrailingIcon, "mat-button-icon");
            builder.CloseElement();
        }
    }

    public class MatIconButton : MatComponentBase
    {
        [Parameter] public EventCallback<MouseEventArgs> OnClick { get; set; }
        [Parameter] public RenderFragment ChildContent { get; set; }
        [Parameter] public string Icon { get; set; }
        [Parameter] public bool Disabled { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "button");
            builder.AddAttribute(1, "type", "button");
            builder.AddMultipleAttributes(2, Attributes);
            builder.AddAttribute(3, "disabled", Disabled);
            builder.AddAttribute(4, "id", Id);
            builder.AddAttribute(5, "class", Css("mat-icon-button", Class));
            builder.AddAttribute(6, "style", Style);
            if (OnClick.HasDelegate && !Disabled) builder.AddAttribute(7, "onclick", OnClick);
            MatIcon.Render(builder, 8, Icon, null);
            builder.AddContent(9, ChildContent);
            builder.CloseElement();
        }
    }

    public class MatFAB : MatComponentBase
    {
        [Parameter] public EventCallback<MouseEventArgs> OnClick { get; set; }
        [Parameter] public string Icon { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "button");
            builder.AddAttribute(1, "type", "button");
            builder.AddMultipleAttributes(2, Attributes);
            builder.AddAttribute(3, "id", Id);
            builder.AddAttribute(4, "class", Css("mat-fab", Class));
            builder.AddAttribute(5, "style", Style);
            if (OnClick.HasDelegate) builder.AddAttribute(6, "onclick", OnClick);
            MatIcon.Render(builder, 7, Icon, null);
            builder.CloseElement();
        }
    }

    /// <summary>A Material Icons ligature: &lt;i class="material-icons"&gt;name&lt;/i&gt;.</summary>
    public class MatIcon : MatComponentBase
    {
        [Parameter] public string Icon { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "i");
            builder.AddMultipleAttributes(1, Attributes);
            builder.AddAttribute(2, "id", Id);
            builder.AddAttribute(3, "class", Css("material-icons mat-icon", Class));
            builder.AddAttribute(4, "style", Style);
            builder.AddAttribute(5, "aria-hidden", "true");
            builder.AddContent(6, Icon);
            builder.CloseElement();
        }

        internal static void Render(RenderTreeBuilder builder, int sequence, string icon, string extraClass)
        {
            builder.OpenRegion(sequence);
            if (!string.IsNullOrEmpty(icon))
            {
                builder.OpenElement(0, "i");
                builder.AddAttribute(1, "class", Css("material-icons", extraClass));
                builder.AddAttribute(2, "aria-hidden", "true");
                builder.AddContent(3, icon);
                builder.CloseElement();
            }
            builder.CloseRegion();
        }
    }
}
