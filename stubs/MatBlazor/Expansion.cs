// Stand-in for the MatBlazor package (not served by the package registry), written from the client's uses.
// Accordion and expansion panels: a click on the summary toggles the panel; details render only when expanded.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace MatBlazor
{
    /// <summary>Groups panels. Without Multi, opening one panel closes the others.</summary>
    public class MatAccordion : MatContentBase
    {
        [Parameter] public bool Multi { get; set; }

        internal readonly List<MatExpansionPanel> Panels = new();

        protected override string CssClass => "mat-accordion";

        internal void CollapseOthers(MatExpansionPanel opened)
        {
            if (Multi) return;
            foreach (var panel in Panels)
                if (panel != opened) panel.Collapse();
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddMultipleAttributes(1, Attributes);
            builder.AddAttribute(2, "id", Id);
            builder.AddAttribute(3, "class", Css(CssClass, Class));
            builder.AddAttribute(4, "style", Style);
            builder.OpenComponent<CascadingValue<MatAccordion>>(5);
            builder.AddComponentParameter(6, "Value", this);
            builder.AddComponentParameter(7, "IsFixed", true);
            builder.AddComponentParameter(8, "ChildContent", ChildContent);
            builder.CloseComponent();
            builder.CloseElement();
        }
    }

    public class MatExpansionPanel : MatComponentBase, IDisposable
    {
        [Parameter] public RenderFragment ChildContent { get; set; }
        [Parameter] public bool Expanded { get; set; }
        [Parameter] public EventCallback<bool> ExpandedChanged { get; set; }
        [CascadingParameter] private MatAccordion Accordion { get; set; }

        protected override void OnInitialized() => Accordion?.Panels.Add(this);

        internal async Task ToggleAsync()
        {
            Expanded = !Expanded;
            if (Expanded) Accordion?.CollapseOthers(this);
            StateHasChanged();
            await ExpandedChanged.InvokeAsync(Expanded);
        }

        // Closed by the accordion: only the look changes; the page's own flag is left to the page.
        internal void Collapse()
        {
            if (!Expanded) return;
            Expanded = false;
            StateHasChanged();
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddMultipleAttributes(1, Attributes);
            builder.AddAttribute(2, "id", Id);
            builder.AddAttribute(3, "class", Css("mat-expansion-panel", Expanded ? "mat-expansion-panel-expanded" : null, Class));
            builder.AddAttribute(4, "style", Style);
            builder.OpenComponent<CascadingValue<MatExpansionPanel>>(5);
            builder.AddComponentParameter(6, "Value", this);
            builder.AddComponentParameter(7, "ChildContent", ChildContent);
            builder.CloseComponent();
            builder.CloseElement();
        }

        public void Dispose() => Accordion?.Panels.Remove(this);
    }

    /// <summary>The clickable top line of a panel.</summary>
    public class MatExpansionPanelSummary : MatContentBase
    {
        [CascadingParameter] private MatExpansionPanel Panel { get; set; }

        protected override string CssClass => "mat-expansion-panel-summary";

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "role", "button");
            builder.AddAttribute(2, "aria-expanded", Panel?.Expanded == true ? "true" : "false");
            builder.AddMultipleAttributes(3, Attributes);
            builder.AddAttribute(4, "id", Id);
            builder.AddAttribute(5, "class", Css(CssClass, Class));
            builder.AddAttribute(6, "style", Style);
            if (Panel != null) builder.AddAttribute(7, "onclick", EventCallback.Factory.Create(this, Panel.ToggleAsync));
            builder.AddContent(8, ChildContent);
            builder.CloseElement();
        }
    }

    public class MatExpansionPanelHeader : MatContentBase { protected override string CssClass => "mat-expansion-panel-header"; }

    public class MatExpansionPanelSubHeader : MatComponentBase
    {
        /// <summary>
        /// Renders an empty div and has no ChildContent parameter, unlike MatBlazor's subheader,
        /// which shows the content written inside it.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddMultipleAttributes(1, Attributes);
            builder.AddAttribute(2, "id", Id);
            builder.AddAttribute(3, "class", Css("mat-expansion-panel-subheader", Class));
            builder.AddAttribute(4, "style", Style);
            builder.CloseElement();
        }
    }

    /// <summary>The body of a panel, rendered only while the panel is expanded.</summary>
    public class MatExpansionPanelDetails : MatContentBase
    {
        [CascadingParameter] private MatExpansionPanel Panel { get; set; }

        protected override string CssClass => "mat-expansion-panel-details";

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (Panel == null || Panel.Expanded) base.BuildRenderTree(builder);
        }
    }
}
