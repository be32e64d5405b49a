using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;

namespace Beboerweb.Client.Shared
{
    /// <summary>
    /// Page header with a FontAwesome icon, a title and an optional links area.
    /// </summary>
    public class HeaderBlock : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            // Class is appended after a space; the default empty string leaves "header-block "
            // with a trailing space.
            builder.AddAttribute(1, "class", "header-block " + Class);

            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "header-block__logo");
            builder.OpenElement(4, "span");
            // Icon classes are concatenated as given, e.g. "fas fa-home fa-4x header-block__icon"
            // with the defaults.
            builder.AddAttribute(5, "class", "fas " + IconName + " " + IconSize + " header-block__icon");
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(6, "h2");
            builder.AddAttribute(7, "class", "header-block__title");
            builder.AddContent(8, Title);
            builder.CloseElement();

            // The links container is only emitted when child content is supplied.
            if (ChildContent != null)
            {
                builder.OpenElement(9, "div");
                builder.AddAttribute(10, "class", "header-block__headlinks");
                builder.AddContent(11, ChildContent);
                builder.CloseElement();
            }

            builder.CloseElement();
        }

        // What icon to render, it needs to be given in the combidation the FontAwesome class name. Example 'fa-home'
        [Parameter] public string IconName { get; set; } = "fa-home";
        /// <summary>
        /// FontAwesome size class added next to the icon name, for example "fa-2x".
        /// </summary>
        [Parameter] public string IconSize { get; set; } = "fa-4x";
        // The Title of the HeaderBlock
        [Parameter] public string Title { get; set; } = "";
        // IMPORTANT PARAMETER: This parameter determines where any child content will be placed. This means that any element inside <HeaderBlock></HeaderBlock> tags will be rendered where the parameter is placed
        [Parameter] public RenderFragment ChildContent { get; set; }
        // If you need any classes then you add it with this paramater
        [Parameter] public string Class { get; set; } = "";
        /// <summary>
        /// Injected but not used by the rendering above.
        /// </summary>
        [Inject] IJSRuntime JSRuntime { get; set; }
    }
}
