/*
 * Renders the FAQ page in two modes: at /faq it shows one tile per category, and at
 * /faq/{ItemCategory} it shows that category's items as expandable panels. OnInitializedAsync
 * first fetches the current user. It then starts LoadItems or LoadCategories and subscribes to
 * navigation changes. Clicking a tile turns the category title into a route segment and navigates
 * there, and the LocationChanged handler reloads the matching mode. The loaders and
 * BuildRenderTree share the isLoading, showCategories, showItems and title fields; each loader
 * sets them and then calls StateHasChanged itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Blazored.SessionStorage;
using MatBlazor;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using Beboerweb.Client.Custom_Components.Language;
using Beboerweb.Client.Services;
using Beboerweb.Client.Shared;
using Beboerweb.Shared.Models.Eltevia;
using Beboerweb.Shared.Models.NemLeje;
namespace Beboerweb.Client.Pages
{
    /// <summary>
    /// Both routes map to this component, and whether the optional segment fills ItemCategory
    /// decides which mode loads.
    /// </summary>
    [Route("/faq")]
    [Route("/faq/{ItemCategory}")]
    public class KnowledgeBaseList : LanguageSettingsComponent
    {
        /// <summary>
        /// This is a skeleton header styled with loading classes, added as one markup block in
        /// place of the real sections while isLoading is true.
        /// </summary>
        private const string LoadingMarkup =
            "<section role=\"contentinfo\" aria-label=\"header section\" class=\"component itemgrid-component department-header\">" +
            "<div class=\"mat-layout-grid\">" +
            "<div class=\"mat-layout-grid-inner\">" +
            "<div class=\"mat-layout-grid-cell mat-layout-grid-cell-span-12\">" +
            "<div class=\"header-block\">" +
            "<div class=\"header-block__logo\">" +
            "<span class=\"fas fa-4x header-block__icon loading loading faq__icon-loading\"></span>" +
            "</div>" +
            "<h2 class=\"header-block__title loading loading-h3 faq__icon-text-loading\"></h2>" +
            "</div>" +
            "</div>" +
            "</div>" +
            "</div>" +
            "</section>";

        /// <summary>
        /// This is set by the loaders, either to the first item's category name or to the localized
        /// FAQ title.
        /// </summary>
        private string title = "";
        private ItemsResult items;
        private EgUserContainer egusercontainer;
        private List<CategoryItem> categories = new List<CategoryItem>();
        /// <summary>
        /// This type key is sent with the category lookup, the category listing and the item query.
        /// </summary>
        private string itemType = "Knowledgebase";
        /// <summary>
        /// LoadItems fills this from the category lookup and passes it to the item query.
        /// </summary>
        public int? ItemCategoryId { get; set; }
        [Parameter]
        public string ItemCategory { get; set; }
        [Inject] private NavigationManager navigationManager { get; set; }
        [Inject] private TenantClient tenantClient { get; set; }
        [Inject] private ISessionStorageService sessionStorage { get; set; }
        [Inject] private CategoryClient CategoryClient { get; set; }
        [Inject] private ItemClient client { get; set; }
        /// <summary>
        /// Each loader sets one of these flags true and the other false, so only one section gets
        /// content.
        /// </summary>
        bool showCategories;
        bool showItems;


        /// <summary>
        /// While this is true, BuildRenderTree emits LoadingMarkup instead of both sections.
        /// </summary>
        bool isLoading = false;

        /// <summary>
        /// The render tree is built by hand. Sequence numbers are fixed per source position so the
        /// renderer can match frames between renders, and inside loops the same numbers repeat for
        /// each iteration.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "main");
            builder.AddAttribute(1, "class", "pattern-background minafdeling faq items");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "base-layout");

            if (!isLoading)
            {
                builder.OpenElement(4, "section");
                builder.AddAttribute(5, "role", "contentinfo");
                builder.AddAttribute(6, "aria-label", "header section");
                builder.AddAttribute(7, "class", "component itemgrid-component department-header");
                builder.OpenElement(8, "div");
                builder.AddAttribute(9, "class", "mat-layout-grid");
                builder.OpenElement(10, "div");
                builder.AddAttribute(11, "class", "mat-layout-grid-inner");
                builder.OpenElement(12, "div");
                builder.AddAttribute(13, "class", "mat-layout-grid-cell mat-layout-grid-cell-span-12");
                // For example, ItemCategory "heatpump" gives class "faq__heatpump", and an empty
                // or null value gives "faq".
                var headerClass = string.IsNullOrEmpty(ItemCategory) ? "faq" : "faq__" + ItemCategory;
                builder.OpenComponent<HeaderBlock>(14);
                builder.AddAttribute(15, "IconName", "fa-book");
                builder.AddAttribute(16, "IconSize", "fa-4x");
                builder.AddAttribute(17, "Title", title);
                builder.AddAttribute(18, "Class", headerClass);
                builder.CloseComponent();
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();

                // This section element is always emitted when not loading, and it stays empty
                // unless the categories flag is set and the list exists.
                builder.OpenElement(19, "section");
                builder.AddAttribute(20, "role", "contentinfo");
                builder.AddAttribute(21, "aria-label", "List of blog entries");
                builder.AddAttribute(22, "class", "faq__category");
                if (showCategories && categories != null)
                {
                    builder.OpenElement(23, "div");
                    builder.AddAttribute(24, "class", "wrapper__centered");
                    // Tiles are sorted by title on every render, whatever order the client
                    // returned.
                    foreach (var categoryItem in categories.OrderBy(x => x.Title))
                    {
                        // The icon class comes from the trimmed, lower-cased title with ø, å and æ
                        // spelled out. "Køkken" becomes "koekken". Inner spaces stay, so "Heat
                        // Pump" adds the two classes "heat" and "pump".
                        var iconClass = "fa-5x fas fa-envelope " + categoryItem.Title.Trim().ToLowerInvariant()
                            .Replace("ø", "oe").Replace("å", "aa").Replace("æ", "ae");
                        builder.OpenComponent<NavLink>(25);
                        // The lambda captures the current loop variable, so each tile passes its
                        // own title to HandleClick.
                        builder.AddAttribute(26, "onclick",
                            EventCallback.Factory.Create<MouseEventArgs>(this, () => HandleClick(categoryItem.Title)));
                        builder.AddAttribute(27, "ChildContent", new RenderFragment(linkBuilder =>
                        {
                            linkBuilder.OpenElement(28, "div");
                            linkBuilder.AddAttribute(29, "class", "wrapper__item wrapper__linkbox hoverEffect wow animate__fadeInUp orph-card-box-shadow");
                            linkBuilder.OpenElement(30, "span");
                            linkBuilder.AddAttribute(31, "aria-hidden", "true");
                            linkBuilder.AddAttribute(32, "class", iconClass);
                            linkBuilder.CloseElement();
                            linkBuilder.OpenElement(33, "p");
                            linkBuilder.AddContent(34, categoryItem.Title);
                            linkBuilder.CloseElement();
                            linkBuilder.CloseElement();
                        }));
                        builder.CloseComponent();
                    }
                    builder.CloseElement();
                }
                builder.CloseElement();

                builder.OpenElement(35, "section");
                builder.AddAttribute(36, "role", "contentinfo");
                builder.AddAttribute(37, "aria-label", "List of faq items");
                builder.AddAttribute(38, "class", "faq__section");
                // The items section follows the same rule as the category section: it is emitted
                // empty unless showItems is set and a result exists.
                if (showItems && items != null)
                {
                    // Each item gets its own MatAccordion holding a single expansion panel: a
                    // summary header with the title and details with the body.
                    foreach (var item in items.Results.OrderBy(x => x.title))
                    {
                        builder.OpenComponent<MatAccordion>(39);
                        builder.AddAttribute(40, "Class", "faq__accordion");
                        builder.AddAttribute(41, "ChildContent", new RenderFragment(accordionBuilder =>
                        {
                            accordionBuilder.OpenComponent<MatExpansionPanel>(42);
                            accordionBuilder.AddAttribute(43, "ChildContent", new RenderFragment(panelBuilder =>
                            {
                                panelBuilder.OpenComponent<MatExpansionPanelSummary>(44);
                                panelBuilder.AddAttribute(45, "ChildContent", new RenderFragment(summaryBuilder =>
                                {
                                    summaryBuilder.OpenComponent<MatExpansionPanelHeader>(46);
                                    summaryBuilder.AddAttribute(47, "ChildContent", new RenderFragment(headerBuilder =>
                                    {
                                        headerBuilder.OpenElement(48, "h2");
                                        headerBuilder.AddAttribute(49, "class", "case__title-h2");
                                        headerBuilder.AddContent(50, item.title);
                                        headerBuilder.CloseElement();
                                    }));
                                    summaryBuilder.CloseComponent();
                                }));
                                panelBuilder.CloseComponent();
                                panelBuilder.OpenComponent<MatExpansionPanelDetails>(51);
                                panelBuilder.AddAttribute(52, "ChildContent", new RenderFragment(detailsBuilder =>
                                {
                                    detailsBuilder.OpenElement(53, "div");
                                    detailsBuilder.AddAttribute(54, "class", "markup-overwrite");
                                    // The cast to MarkupString inserts TrustedText as HTML markup
                                    // rather than as encoded text.
                                    detailsBuilder.AddContent(55, (MarkupString)item.TrustedText);
                                    detailsBuilder.CloseElement();
                                }));
                                panelBuilder.CloseComponent();
                            }));
                            accordionBuilder.CloseComponent();
                        }));
                        builder.CloseComponent();
                    }
                }
                builder.CloseElement();
            }

            if (isLoading)
            {
                builder.AddMarkupContent(56, LoadingMarkup);
            }

            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// The loading skeleton is set before any await, so the first render shows it.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            isLoading = true;
            egusercontainer = await tenantClient.GetCurrentEGUserAsync();

            // With no user container, nothing loads and no handler is added, so isLoading stays
            // true and the skeleton remains.
            if (egusercontainer != null)
            {
                if (!String.IsNullOrEmpty(ItemCategory))
                {
                    // The loaders are async void and are not awaited. Initialization returns while
                    // they run, and they refresh the view themselves.
                    LoadItems();
                }
                else
                {
                    LoadCategories();
                }
                // This subscription lets later in-app navigation between /faq routes reload data
                // without reinitializing the component; Dispose removes it.
                navigationManager.LocationChanged += LocationChanged;
            }



        }

        /// <summary>
        /// The category title is first resolved to an id, then items of that category visible to
        /// the user's groups are fetched. The result flags are set only after both calls finish.
        /// </summary>
        private async void LoadItems()
        {

            ItemCategoryId = await CategoryClient.GetCategoryIdByTitleAsync(ItemCategory, itemType).ConfigureAwait(false);

            items = await client.GetItemsAsync(egusercontainer.UserGroups.ToArray(), itemType, ItemCategoryId);
            // The header shows the first result's category name; with no results it becomes null.
            title = items.Results.FirstOrDefault()?.categoryName;

            showItems = true;
            showCategories = false;
            isLoading = false;
            StateHasChanged();
        }

        /// <summary>
        /// All categories for the item type are fetched, and the title comes from the "FAQTITLE"
        /// entry of the current language table.
        /// </summary>
        private async void LoadCategories()
        {

            categories = await CategoryClient.GetCategoriesByTitle(itemType);
            title = CurrentLanguageHashtable["FAQTITLE"].ToString();
            showCategories = true;
            showItems = false;
            isLoading = false;
            StateHasChanged();
        }

        /// <summary>
        /// The title becomes a route segment by trimming, lower-casing and dropping spaces. " Heat
        /// Pump " yields "heatpump" and the route "/faq/heatpump". ItemCategory is set here because
        /// LocationChanged reads it to choose the mode.
        /// </summary>
        private void HandleClick(string title)
        {
            isLoading = true;
            ItemCategory = title.Trim().ToLower().Replace(" ", "");
            var route = "/faq/" + ItemCategory;
            // forceLoad false keeps navigation inside the app, so the component stays alive and
            // LocationChanged fires.
            navigationManager.NavigateTo(route, forceLoad: false);
        }

        /// <summary>
        /// The handler shows the skeleton, then reloads based on ItemCategory. A value loads items,
        /// and an empty or null value loads categories.
        /// </summary>
        private async void LocationChanged(object sender, LocationChangedEventArgs e)
        {
            isLoading = true;
            if (!String.IsNullOrEmpty(ItemCategory))
            {
                LoadItems();
            }
            else
            {
                LoadCategories();
            }
        }

        /// <summary>
        /// The handler is detached before base disposal so the navigation manager no longer calls
        /// into this component after it is removed.
        /// </summary>
        public override void Dispose()
        {
            navigationManager.LocationChanged -= LocationChanged;
            base.Dispose();
        }
    }
}
