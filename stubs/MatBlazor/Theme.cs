// Stand-in for the MatBlazor package (not served by the package registry), written from the client's uses.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace MatBlazor
{
    public class MatTheme
    {
        public string Primary { get; set; }
        public string OnPrimary { get; set; }
    }

    /// <summary>Renders its ChildContent only; the theme colours are kept but not applied.</summary>
    public class MatThemeProvider : MatComponentBase
    {
        [Parameter] public MatTheme Theme { get; set; }
        [Parameter] public RenderFragment ChildContent { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder) => builder.AddContent(0, ChildContent);
    }
}
