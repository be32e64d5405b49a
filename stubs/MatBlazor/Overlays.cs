// Stand-in for the MatBlazor package (not served by the package registry), written from the client's uses.
// Dialog and drawer: shown while their flag is true, nothing is rendered otherwise.
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace MatBlazor
{
    /// <summary>A centred panel over a backdrop. A click on the backdrop closes it when CanBeClosed.</summary>
    public class MatDialog : MatComponentBase
    {
        [Parameter] public RenderFragment ChildContent { get; set; }
        [Parameter] public bool IsOpen { get; set; }
        [Parameter] public EventCallback<bool> IsOpenChanged { get; set; }
        [Parameter] public bool CanBeClosed { get; set; } = true;

        private async Task CloseAsync()
        {
            if (!CanBeClosed) return;
            IsOpen = false;
            await IsOpenChanged.InvokeAsync(false);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // A closed dialog renders nothing in this stub, unlike MatBlazor, whose dialog markup
            // stays in the page while closed.
            if (!IsOpen) return;
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "mat-dialog-overlay");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "mat-dialog-backdrop");
            builder.AddAttribute(4, "onclick", EventCallback.Factory.Create(this, CloseAsync));
            builder.CloseElement();
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "role", "dialog");
            builder.AddAttribute(7, "aria-modal", "true");
            builder.AddMultipleAttributes(8, Attributes);
            builder.AddAttribute(9, "id", Id);
            builder.AddAttribute(10, "class", Css("mat-dialog", Class));
            builder.AddAttribute(11, "style", Style);
            builder.AddContent(12, ChildContent);
            builder.CloseElement();
            builder.CloseElement();
        }
    }

    /// <summary>A panel on the left over a backdrop; a click on the backdrop closes it.</summary>
    public class MatDrawer : MatComponentBase
    {
        [Parameter] public RenderFragment ChildContent { get; set; }
        [Parameter] public bool Opened { get; set; }
        [Parameter] public EventCallback<bool> OpenedChanged { get; set; }
        [Parameter] public MatDrawerMode Mode { get; set; }

        private async Task CloseAsync()
        {
            Opened = false;
            await OpenedChanged.InvokeAsync(false);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // In this stub a drawer that is not Opened renders nothing, and the backdrop below is
            // drawn whatever the Mode; in MatBlazor the drawer markup stays in the page, and only
            // a modal drawer gets a backdrop.
            if (!Opened) return;
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "mat-drawer-backdrop");
            builder.AddAttribute(2, "onclick", EventCallback.Factory.Create(this, CloseAsync));
            builder.CloseElement();
            builder.OpenElement(3, "aside");
            builder.AddMultipleAttributes(4, Attributes);
            builder.AddAttribute(5, "id", Id);
            builder.AddAttribute(6, "class", Css("mat-drawer", Mode == MatDrawerMode.Modal ? "mat-drawer-modal" : null, Class));
            builder.AddAttribute(7, "style", Style);
            builder.AddContent(8, ChildContent);
            builder.CloseElement();
        }
    }
}
