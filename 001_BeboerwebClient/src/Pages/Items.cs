/*
 * Shows a grid of items of one type, optionally narrowed to one category, as cards. Each time the
 * route parameters change, OnParametersSetAsync runs three requests in order: it resolves the
 * category title to an id, fetches the current user, then fetches the items, filtered by the
 * user's groups, the type and the category id. The result is stored in the items field.
 * BuildRenderTree builds the markup by hand. It renders a header block with a localized title,
 * then either placeholder cards while items is null or one linked card per result, each showing an
 * image, a title, a date and a teaser.
 */
using Beboerweb.Client.Custom_Components;
using Beboerweb.Client.Custom_Components.Language;
using Beboerweb.Client.Services;
using Beboerweb.Client.Shared;
using Beboerweb.Shared.Models.Eltevia;
using Beboerweb.Shared.Models.NemLeje;
using Blazored.SessionStorage;
using MatBlazor;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Beboerweb.Client.Pages
{
    /// <summary>
    /// Both routes bind ItemType, and only the second binds ItemCategory, so ItemCategory is null
    /// on URLs without a category segment.
    /// </summary>
    [Route("/items/{ItemType}/")]
    [Route("/items/{ItemType}/{ItemCategory}")]
    public class Items : LanguageSettingsComponent
    {
        [Parameter] public string ItemType { get; set; }
        [Parameter] public string ItemCategory { get; set; }

        /// <summary>
        /// Only OnParametersSetAsync sets this, and its value goes straight to GetItemsAsync as the
        /// category argument.
        /// </summary>
        public int? ItemCategoryId { get; set; }

        /// <summary>
        /// This is true only for an exact, case-sensitive match with "blogentry". It selects the
        /// NEWS header text instead of ARTICLES.
        /// </summary>
        public bool IsBlogEntry { get; set; }
        /// <summary>
        /// This is never reset when the parameters change. After navigation, the previous list
        /// stays rendered until the new request replaces it.
        /// </summary>
        private ItemsResult items;
        private string title = "";

        [Inject] private TenantClient tenantClient { get; set; }
        [Inject] private ISessionStorageService sessionStorage { get; set; }

        [Inject] private CategoryClient CategoryClient { get; set; }
        [Inject] private ItemClient client { get; set; }
        /// <summary>
        /// This is fetched again on every parameter change, and only its UserGroups are used, as
        /// the group filter for the items request.
        /// </summary>
        private EgUserContainer egusercontainer;

        /// <summary>
        /// Runs again when a link leads from one item type or category to another, because the
        /// page is then reused.
        /// </summary>
        protected override async Task OnParametersSetAsync()
        {
            // With no ItemType, nothing is requested and every field keeps its previous value.
            if (ItemType != null)
            {
                IsBlogEntry = ItemType == "blogentry";
                // This is cleared first so that an id resolved for an earlier URL with a category
                // is not reused when the new URL has none.
                ItemCategoryId = null;

                if (ItemCategory != null)
                {
                    // The category id has to be resolved before GetItemsAsync, because it is
                    // passed as the filter. Without a category in the address, ItemCategoryId
                    // is null.
                    ItemCategoryId = await CategoryClient.GetCategoryIdByTitleAsync(ItemCategory, ItemType).ConfigureAwait(false);
                }

                // Items are requested only after both the category id and the user's groups are
                // known, because both are arguments to that request.
                egusercontainer = await tenantClient.GetCurrentEGUserAsync();

                //Call the API
                items = await client.GetItemsAsync(egusercontainer.UserGroups.ToArray(), ItemType, ItemCategoryId);
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The sequence numbers are fixed per source position rather than per element instance,
            // so the renderer can match frames between renders. They must not be computed at
            // runtime.
            builder.OpenElement(0, "main");
            builder.AddAttribute(1, "class", "pattern-background minafdeling items");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "base-layout");

            builder.OpenElement(4, "section");
            builder.AddAttribute(5, "class", "component itemgrid-component department-header");
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "mat-layout-grid");
            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "mat-layout-grid-inner");
            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "mat-layout-grid-cell mat-layout-grid-cell-span-12 mat-layout-grid-cell-span-12__custom");

            // This is used as the header's CSS class. For example, ItemType "blogentry" with
            // ItemCategory "events" gives "blogentry__events". Without a category, an empty value
            // also counts as absent, giving just "blogentry".
            string headerClass = string.IsNullOrEmpty(ItemCategory) ? ItemType : ItemType + "__" + ItemCategory;
            string headerKey = IsBlogEntry ? "NEWS" : "ARTICLES";
            builder.OpenComponent<HeaderBlock>(12);
            builder.AddAttribute(13, "IconName", "fa-newspaper");
            builder.AddAttribute(14, "IconSize", "fa-4x");
            // The header title comes from the language table of the base component, looked up by
            // the key chosen above.
            builder.AddAttribute(15, "Title", CurrentLanguageHashtable[headerKey].ToString());
            builder.AddAttribute(16, "Class", headerClass);
            builder.CloseComponent();

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(17, "section");
            builder.AddAttribute(18, "role", "contentinfo");
            builder.AddAttribute(19, "aria-label", "List of blog entries");
            builder.OpenElement(20, "div");
            builder.AddAttribute(21, "class", "mat-layout-grid items__gridcards");
            builder.OpenElement(22, "div");
            builder.AddAttribute(23, "class", "mat-layout-grid-inner items__inner");

            // Blazor renders once before OnParametersSetAsync has finished, so items is still null
            // then and twelve placeholder cards are shown. If ItemType is null, items is never set
            // and the placeholders stay.
            if (items == null)
            {
                for (int i = 0; i < 12; i++)
                {
                    // Each card is wrapped in a region because the helpers restart their sequence
                    // numbers at 0. A region gives them their own numbering scope, so they don't
                    // collide with the outer numbers or with each other across loop iterations.
                    builder.OpenRegion(24);
                    RenderPlaceholderCard(builder);
                    builder.CloseRegion();
                }
            }
            else
            {
                // Cards appear in the order the API returns the results.
                foreach (ItemForList item in items.Results)
                {
                    builder.OpenRegion(25);
                    RenderItemCard(builder, item);
                    builder.CloseRegion();
                }
            }

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
        }

        private void RenderPlaceholderCard(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "mat-layout-grid-cell mat-layout-grid-cell-span-3 items__span-3-custom");
            builder.OpenComponent<MatCard>(2);
            builder.AddAttribute(3, "Class", " item-mat-cardX wow animate__fadeIn items__card");
            // The card body is passed as a RenderFragment lambda. Its frames belong to that
            // fragment, so the inner sequence numbers continue from the outer ones only for
            // readability.
            builder.AddAttribute(4, "ChildContent", (RenderFragment)(cardBuilder =>
            {
                cardBuilder.OpenComponent<MatCardContent>(5);
                cardBuilder.AddAttribute(6, "ChildContent", (RenderFragment)(contentBuilder =>
                {
                    contentBuilder.OpenComponent<MatCardMedia>(7);
                    contentBuilder.AddAttribute(8, "Wide", true);
                    // The "#" image and the loading classes produce a skeleton shape with no real
                    // content.
                    contentBuilder.AddAttribute(9, "ImageUrl", "#");
                    contentBuilder.AddAttribute(10, "Class", "loading");
                    contentBuilder.CloseComponent();

                    contentBuilder.OpenElement(11, "div");
                    contentBuilder.AddAttribute(12, "class", "items__card-content");
                    contentBuilder.OpenComponent<MatHeadline4>(13);
                    contentBuilder.AddAttribute(14, "Class", "items__mainTitle loading loading-h4");
                    contentBuilder.CloseComponent();
                    contentBuilder.OpenComponent<MatSubtitle2>(15);
                    contentBuilder.AddAttribute(16, "Class", "items__category loading loading-h6");
                    contentBuilder.CloseComponent();
                    contentBuilder.CloseElement();
                }));
                cardBuilder.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseElement();
        }

        private void RenderItemCard(RenderTreeBuilder builder, ItemForList item)
        {
            // The link uses the route's ItemType together with the item's id. For example,
            // ItemType "article" and id 42 give "/item/article/42".
            string itemLink = "/item/" + ItemType + "/" + item.id.ToString();

            // The date shown is the later of the update time and the activation time. An item
            // updated on day 1 but active from day 10 shows day 10. If activeFrom is missing or
            // earlier, the update time is kept.
            DateTime shownDate = item.updateDateTime;
            if (item.activeFrom.HasValue && item.activeFrom.Value > item.updateDateTime)
            {
                shownDate = item.activeFrom.Value;
            }
            // This is formatted as two-digit day, month and four-digit year, separated by dashes.
            string displayDate = shownDate.ToString("dd-MM-yyyy");

            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "mat-layout-grid-cell mat-layout-grid-cell-span-3 items__span-3-custom");
            builder.OpenComponent<MatCard>(2);
            builder.AddAttribute(3, "Class", " item-mat-cardX wow animate__fadeIn items__card");
            builder.AddAttribute(4, "ChildContent", (RenderFragment)(cardBuilder =>
            {
                cardBuilder.OpenComponent<MatCardContent>(5);
                cardBuilder.AddAttribute(6, "ChildContent", (RenderFragment)(contentBuilder =>
                {
                    // The anchor wraps the image and all the text, so the whole card body acts as
                    // one link.
                    contentBuilder.OpenElement(7, "a");
                    contentBuilder.AddAttribute(8, "href", itemLink);

                    // When the item has an image, the query string is appended to its download
                    // URL. Otherwise, a fixed background image from the site's own files is shown.
                    if (item.image != null)
                    {
                        string imageUrl = item.image.downloadUrl + "?&Width=400&Height=0";
                        contentBuilder.OpenComponent<MatCardMedia>(9);
                        contentBuilder.AddAttribute(10, "Wide", true);
                        contentBuilder.AddAttribute(11, "ImageUrl", imageUrl);
                        contentBuilder.CloseComponent();
                    }
                    else
                    {
                        // This branch uses sequence numbers separate from the image branch above,
                        // so the renderer treats switching between the two as replacing one frame
                        // with another.
                        contentBuilder.OpenComponent<MatCardMedia>(12);
                        contentBuilder.AddAttribute(13, "Wide", true);
                        contentBuilder.AddAttribute(14, "ImageUrl", "./images/backgrounds/background-3.png");
                        contentBuilder.CloseComponent();
                    }

                    contentBuilder.OpenElement(15, "div");
                    contentBuilder.AddAttribute(16, "class", "item-mat-card-contentX items__card-content");

                    contentBuilder.OpenComponent<MatHeadline4>(17);
                    contentBuilder.AddAttribute(18, "Class", "items__mainTitle");
                    contentBuilder.AddAttribute(19, "ChildContent", (RenderFragment)(titleBuilder =>
                    {
                        // The title is added as text content, so any markup characters in it are
                        // rendered as text rather than as HTML.
                        titleBuilder.AddContent(20, item.title);
                    }));
                    contentBuilder.CloseComponent();

                    contentBuilder.OpenComponent<MatSubtitle2>(21);
                    contentBuilder.AddAttribute(22, "Class", "items__category");
                    contentBuilder.AddAttribute(23, "ChildContent", (RenderFragment)(dateBuilder =>
                    {
                        dateBuilder.AddContent(24, displayDate);
                    }));
                    contentBuilder.CloseComponent();

                    contentBuilder.OpenElement(25, "p");
                    // The teaser is also added as plain text inside the paragraph, with no HTML
                    // interpretation.
                    contentBuilder.AddContent(26, item.teaser);
                    contentBuilder.CloseElement();

                    contentBuilder.CloseElement();
                    contentBuilder.CloseElement();
                }));
                cardBuilder.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseElement();
        }
    }
}
