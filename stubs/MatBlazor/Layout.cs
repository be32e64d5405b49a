// Stand-in for the MatBlazor package (not served by the package registry), written from the client's uses.
// Plain wrapper components: app bar, drawer container, cards, lists, dialog parts and typography.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace MatBlazor
{
    public class MatAppBarContainer : MatContentBase { protected override string CssClass => "mat-app-bar-container"; }

    public class MatAppBar : MatContentBase
    {
        [Parameter] public bool Fixed { get; set; }
        protected override string Tag => "header";
        protected override string CssClass => Fixed ? "mat-app-bar mat-app-bar-fixed" : "mat-app-bar";
    }

    public class MatAppBarRow : MatContentBase { protected override string CssClass => "mat-app-bar-row"; }

    public class MatAppBarSection : MatContentBase
    {
        [Parameter] public MatAppBarSectionAlign Align { get; set; }
        protected override string Tag => "section";
        protected override string CssClass =>
            Align == MatAppBarSectionAlign.End ? "mat-app-bar-section mat-app-bar-section-end" : "mat-app-bar-section";
    }

    public class MatAppBarContent : MatContentBase { protected override string CssClass => "mat-app-bar-content"; }

    public class MatDrawerContainer : MatContentBase { protected override string CssClass => "mat-drawer-container"; }

    public class MatDrawerContent : MatContentBase { protected override string CssClass => "mat-drawer-content"; }

    public class MatCard : MatContentBase { protected override string CssClass => "mat-card"; }

    public class MatCardContent : MatContentBase { protected override string CssClass => "mat-card-content"; }

    public class MatCardActions : MatContentBase { protected override string CssClass => "mat-card-actions"; }

    /// <summary>The image is shown as the background of a div.</summary>
    public class MatCardMedia : MatComponentBase
    {
        [Parameter] public string ImageUrl { get; set; }
        [Parameter] public bool Wide { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            var image = string.IsNullOrEmpty(ImageUrl) ? null : $"background-image: url('{ImageUrl}');";
            builder.OpenElement(0, "div");
            builder.AddMultipleAttributes(1, Attributes);
            builder.AddAttribute(2, "id", Id);
            builder.AddAttribute(3, "class", Css("mat-card-media", Wide ? "mat-card-media-wide" : null, Class));
            builder.AddAttribute(4, "style", Css(image, Style));
            builder.CloseElement();
        }
    }

    public class MatList : MatContentBase
    {
        /// <summary>
        /// Accepted but ignored: items are not made selectable, while in MatBlazor it lets one item
        /// of the list be selected at a time.
        /// </summary>
        [Parameter] public bool SingleSelection { get; set; }
        protected override string CssClass => "mat-list";
    }

    public class MatListDivider : MatComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "hr");
            builder.AddMultipleAttributes(1, Attributes);
            builder.AddAttribute(2, "id", Id);
            builder.AddAttribute(3, "class", Css("mat-list-divider", Class));
            builder.AddAttribute(4, "style", Style);
            builder.CloseElement();
        }
    }

    /// <summary>An &lt;a href&gt; when Href is set, otherwise a div; raises OnClick either way.</summary>
    public class MatListItem : MatComponentBase
    {
        [Parameter] public EventCallback<MouseEventArgs> OnClick { get; set; }
        [Parameter] public string Href { get; set; }
        [Parameter] public RenderFragment ChildContent { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, Href != null ? "a" : "div");
            builder.AddMultipleAttributes(2, Attributes);
            builder.AddAttribute(3, "href", Href);
            builder.AddAttribute(4, "id", Id);
            builder.AddAttribute(5, "class", Css("mat-list-item", Class));
            builder.AddAttribute(6, "style", Style);
            if (OnClick.HasDelegate) builder.AddAttribute(7, "onclick", OnClick);
            builder.AddContent(8, ChildContent);
            builder.CloseElement();
        }
    }

    public class MatDialogTitle : MatContentBase
    {
        protected override string Tag => "h2";
        protected override string CssClass => "mat-dialog-title";
    }

    public class MatDialogContent : MatContentBase { protected override string CssClass => "mat-dialog-content"; }

    public class MatDialogActions : MatContentBase { protected override string CssClass => "mat-dialog-actions"; }

    public class MatHeadline4 : MatContentBase
    {
        protected override string Tag => "h4";
        protected override string CssClass => "mat-headline4";
    }

    public class MatHeadline5 : MatContentBase
    {
        protected override string Tag => "h5";
        protected override string CssClass => "mat-headline5";
    }

    public class MatSubtitle2 : MatContentBase
    {
        protected override string Tag => "h6";
        protected override string CssClass => "mat-subtitle2";
    }

    public class MatBody2 : MatContentBase { protected override string CssClass => "mat-body2"; }

    public class MatCaption : MatContentBase
    {
        protected override string Tag => "span";
        protected override string CssClass => "mat-caption";
    }
}
