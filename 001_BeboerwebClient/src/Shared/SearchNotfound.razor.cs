/*
 * Shows Message as a centred, left-aligned or right-aligned alert heading with inline text and
 * background colours, and renders nothing when Message is null or empty.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Beboerweb.Client.Shared
{
    public class SearchNotfound : ComponentBase
    {
        [Parameter]
        public string Message { get; set; }
        [Parameter]
        public string Color { get; set; } = "white";
        [Parameter]
        public string Bgcolor { get; set; } = "transparent";
        [Parameter]
        public string Position { get; set; } = "center";

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            if (!string.IsNullOrEmpty(Message))
            {
                string positionClass;
                // Position is matched exactly. "left" and "right" pick their modifier class, and
                // anything else, including "Left" or null, falls back to the centre class.
                switch (Position)
                {
                    case "left":
                        positionClass = "search-not-found--left";
                        break;
                    case "right":
                        positionClass = "search-not-found--right";
                        break;
                    default:
                        positionClass = "search-not-found--center";
                        break;
                }
                __builder.AddContent(0, "    ");
                __builder.OpenElement(1, "div");
                __builder.AddAttribute(2, "class", "search-not-found wow animate__fadeIn " + positionClass);
                __builder.AddAttribute(3, "role", "alert");
                // Colours are inserted as given. With Position "left", Color "black" and the
                // default Bgcolor, the style is 'color:black;background-color:transparent' and the
                // class ends in 'search-not-found--left'.
                __builder.AddAttribute(4, "style", "color:" + Color + ";background-color:" + Bgcolor);
                __builder.AddMarkupContent(5, "\r\n        ");
                __builder.OpenElement(6, "h3");
                __builder.AddAttribute(7, "class", "search-not-found__title");
                __builder.AddContent(8, Message);
                __builder.CloseElement();
                __builder.AddMarkupContent(9, "\r\n    ");
                __builder.CloseElement();
                __builder.AddMarkupContent(10, "\r\n");
            }
        }
    }
}
