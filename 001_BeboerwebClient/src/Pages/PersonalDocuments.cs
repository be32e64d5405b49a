/*
 * Fetches the signed-in tenant's personal documents and shows them as a downloadable list, split
 * into current documents and those flagged IsOldTenancy. BuildRenderTree draws a header block,
 * then a skeleton list of placeholder rows until OnInitializedAsync sets loaded, and the real list
 * after that. OnInitializedAsync asks TenantClient for the user container and requests the files
 * only when the container and its PasswordEnc are non-null. It then re-renders and calls the
 * JavaScript function "stickyheader" with the id given to the column header row. Clicking a row
 * downloads the file through IDownloadFileService from a handler URL built from the escaped file
 * name, and all labels come from the base class's CurrentLanguageHashtable.
 */
using Beboerweb.Client.Services;
using Beboerweb.Client.Services.DownloadableFiles;
using Beboerweb.Shared.Models.NemLeje;
using Blazored.SessionStorage;
using MatBlazor;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Beboerweb.Client.Pages
{
    [Route("/personaldocuments")]
    [Route("/personlige dokumenter")]
    public class PersonalDocuments : Custom_Components.Language.LanguageSettingsComponent
    {
        /// <summary>
        /// nav turns the relative download path into an absolute URI before it is handed to the
        /// file service.
        /// </summary>
        [Inject] private NavigationManager nav { get; set; }
        [Inject] private IDownloadFileService fileService { get; set; }
        [Inject] private ISessionStorageService sessionStorage { get; set; }
        [Inject] private TenantClient tenantClient { get; set; }
        [Inject] private IJSRuntime JSRuntime { get; set; }

        /// <summary>
        /// Used in place of an empty category, so the span still holds a character instead of no
        /// text at all.
        /// </summary>
        private const string NoBreakSpace = "\u00A0";
        private const string InfoIconMarkup = "<span class=\"fas fa-lg fa-info-circle\"></span>";
        /// <summary>
        /// One skeleton row whose icon, title, categories and note all carry the "loading" class;
        /// RenderPlaceholderItem emits it as raw markup for each placeholder item.
        /// </summary>
        private const string PlaceholderItemMarkup =
            "<div class=\"personal-docs__item\">" +
            "<span class=\"fal fa-lg pdf-icon personal-docs__item-icon loading\"></span>" +
            "<div class=\"personal-docs__item-file\">" +
            "<h3 class=\"personal-docs__item-title loading\"></h3>" +
            "<div class=\"personal-docs__item-categories\">" +
            "<span class=\"loading\"></span> <span class=\"loading\"></span>" +
            "</div>" +
            "<span class=\"personal-docs__item-note loading\"></span>" +
            "</div>" +
            "</div>";

        /// <summary>
        /// Starts empty so the list can render before loading finishes; it stays empty when the
        /// user check in OnInitializedAsync fails.
        /// </summary>
        private List<PersonalDocument> personalDocuments = new List<PersonalDocument>();

        private EgUserContainer egusercontainer = new EgUserContainer();
        /// <summary>
        /// Chooses between the placeholder list and the real list in BuildRenderTree; it is set
        /// once, after initialization, whether or not any files were fetched.
        /// </summary>
        private bool loaded = false;

        /// <summary>
        /// The sequence numbers are constants tied to each call site, and the renderer's diff
        /// matches frames between renders by them, so they must stay fixed literals and must not be
        /// computed.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "main");
            builder.AddAttribute(1, "class", "pattern-background minbolig personal-docs");

            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "base-layout");

            builder.OpenElement(4, "section");
            builder.AddAttribute(5, "class", "component itemlist-component cases-component department-header");
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "mat-layout-grid");
            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "mat-layout-grid-inner");
            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "mat-layout-grid-cell mat-layout-grid-cell-span-4 mat-layout-grid-cell-span-4__custom  ");

            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "mat-layout-grid-cell mat-layout-grid-cell-span-4 ");
            builder.OpenComponent<Beboerweb.Client.Shared.HeaderBlock>(14);
            builder.AddAttribute(15, "IconName", "fa-file-user");
            builder.AddAttribute(16, "IconSize", "fa-4x");
            builder.AddAttribute(17, "Title", CurrentLanguageHashtable["PERSONALDOCS"].ToString());
            builder.AddAttribute(18, "Class", "personaldocuments");
            builder.CloseComponent();
            builder.CloseElement();

            builder.AddMarkupContent(19, "<div class=\"mat-layout-grid-cell mat-layout-grid-cell-span-8 wrap-section\"></div>");

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(20, "section");
            builder.AddAttribute(21, "role", "contentinfo");
            builder.AddAttribute(22, "aria-label", "Personlige dokumenter liste");

            // The two branches use distinct sequence numbers (23 and 26), so the renderer treats
            // the switch as removing one MatList and inserting another, not updating the same one.
            if (!loaded)
            {
                builder.OpenComponent<MatList>(23);
                builder.AddAttribute(24, "Class", "personal-docs__matlist");
                builder.AddAttribute(25, "ChildContent", (RenderFragment)RenderPlaceholderList);
                builder.CloseComponent();
            }

            if (loaded)
            {
                builder.OpenComponent<MatList>(26);
                builder.AddAttribute(27, "Class", "mdc-list__custom listme");
                builder.AddAttribute(28, "ChildContent", (RenderFragment)RenderDocumentList);
                builder.CloseComponent();
            }

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Draws two groups of six placeholder items separated by a placeholder heading, matching
        /// the shape of the current and previous-tenancy sections.
        /// </summary>
        private void RenderPlaceholderList(RenderTreeBuilder builder)
        {
            // Each region gives the repeated items' sequence numbers 0–4 their own scope, apart
            // from the heading's number 1 between the two loops.
            builder.OpenRegion(0);
            for (int i = 0; i < 6; i++)
            {
                RenderPlaceholderItem(builder);
            }
            builder.CloseRegion();

            builder.AddMarkupContent(1, "<div class=\"personal-docs__heading\"><h3 class=\"personal-docs__heading-title loading\"></h3></div>");

            builder.OpenRegion(2);
            for (int i = 0; i < 6; i++)
            {
                RenderPlaceholderItem(builder);
            }
            builder.CloseRegion();
        }

        private void RenderPlaceholderItem(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MatListItem>(0);
            builder.AddAttribute(1, "Class", "wow animate__fadeIn personal-docs__header");
            builder.AddAttribute(2, "Href", "");
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(content => content.AddMarkupContent(0, PlaceholderItemMarkup)));
            builder.CloseComponent();

            builder.OpenComponent<MatListDivider>(4);
            builder.CloseComponent();
        }

        /// <summary>
        /// Emits a header row with id personalDocsId, then the current documents, and then a
        /// heading and second list only if there are old-tenancy documents.
        /// </summary>
        private void RenderDocumentList(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MatListItem>(0);
            builder.AddAttribute(1, "Id", "personalDocsId");
            builder.AddAttribute(2, "Class", "wow animate__fadeIn mdc-list__custom__header");
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(content => RenderColumnHeader(content, "item", "fal fa-file-pdf fa-lg pdf-icon item__icon", "item__file", "item__title")));
            builder.CloseComponent();

            builder.OpenComponent<MatListDivider>(4);
            builder.CloseComponent();

            // This is the last entry of the whole list, not of the filtered set, compared with
            // Equals. For [A current, B old], A still gets a divider. For [A old, B current], B
            // gets none. Entries with an empty Filename are skipped, but their divider is still
            // emitted.
            PersonalDocument lastDocument = personalDocuments.LastOrDefault();
            builder.OpenRegion(5);
            foreach (PersonalDocument document in personalDocuments.Where(dd => !dd.IsOldTenancy))
            {
                if (!string.IsNullOrEmpty(document.Filename))
                {
                    builder.OpenRegion(0);
                    RenderDocument(builder, document, true);
                    builder.CloseRegion();
                }
                if (!document.Equals(lastDocument))
                {
                    builder.OpenComponent<MatListDivider>(1);
                    builder.CloseComponent();
                }
            }
            builder.CloseRegion();

            // The previous-tenancy heading and list appear only when at least one entry has
            // IsOldTenancy set.
            if (personalDocuments.Any(dd => dd.IsOldTenancy))
            {
                builder.OpenElement(6, "div");
                builder.AddAttribute(7, "class", "personal-docs__heading");
                builder.OpenElement(8, "h3");
                builder.AddAttribute(9, "class", "personal-docs__heading-title");
                builder.AddContent(10, CurrentLanguageHashtable["DOCUMENTS_RELATED_TO_PREVIOUS_TENANCIES"].ToString());
                builder.CloseElement();
                builder.CloseElement();

                builder.OpenComponent<MatListItem>(11);
                builder.AddAttribute(12, "Class", "wow animate__fadeIn");
                builder.AddAttribute(13, "Href", "");
                builder.AddAttribute(14, "ChildContent", (RenderFragment)(content => RenderColumnHeader(content, "personal-docs__item", "fal fa-file-pdf fa-lg pdf-icon personal-docs__item-icon", "personal-docs__item-file", "personal-docs__item-title heading__h3 ")));
                builder.CloseComponent();

                builder.OpenComponent<MatListDivider>(15);
                builder.CloseComponent();

                // As above, a divider is left out only after an old-tenancy document that is also
                // the final entry of the whole list.
                PersonalDocument lastOfAllDocuments = personalDocuments.LastOrDefault();
                builder.OpenRegion(16);
                foreach (PersonalDocument document in personalDocuments.Where(dd => dd.IsOldTenancy))
                {
                    if (!string.IsNullOrEmpty(document.Filename))
                    {
                        builder.OpenRegion(0);
                        // Old-tenancy documents pass false, so their list item gets no target
                        // attribute.
                        RenderDocument(builder, document, false);
                        builder.CloseRegion();
                    }
                    if (!document.Equals(lastOfAllDocuments))
                    {
                        builder.OpenComponent<MatListDivider>(1);
                        builder.CloseComponent();
                    }
                }
                builder.CloseRegion();
            }
        }

        /// <summary>
        /// Builds a row laid out like RenderDocumentContent but filled with the translated
        /// FILENAME, CATEGORY, MODIFIED and NOTE labels. The class names are parameters so the two
        /// header rows can be styled differently.
        /// </summary>
        private void RenderColumnHeader(RenderTreeBuilder builder, string itemClass, string iconClass, string fileClass, string titleClass)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", itemClass);

            builder.OpenElement(2, "span");
            builder.AddAttribute(3, "class", iconClass);
            builder.CloseElement();

            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", fileClass);

            builder.OpenElement(6, "h3");
            builder.AddAttribute(7, "class", titleClass);
            builder.AddContent(8, CurrentLanguageHashtable["FILENAME"].ToString());
            builder.CloseElement();

            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "personal-docs__item-categories");
            builder.OpenElement(11, "span");
            builder.AddAttribute(12, "class", "personal-docs__item-cat");
            builder.AddContent(13, CurrentLanguageHashtable["CATEGORY"].ToString());
            builder.CloseElement();
            builder.AddContent(14, " ");
            builder.OpenElement(15, "span");
            builder.AddAttribute(16, "class", "personal-docs__item-cat");
            builder.AddContent(17, CurrentLanguageHashtable["MODIFIED"].ToString());
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(18, "span");
            builder.AddAttribute(19, "class", "item__date hideOnMobile");
            builder.AddContent(20, CurrentLanguageHashtable["NOTE"].ToString());
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Callers only pass documents with a non-empty Filename. EscapeDataString percent-encodes
        /// it so it cannot break the query, e.g. "lease 1&amp;2.pdf" becomes "lease%201%262.pdf".
        /// </summary>
        private void RenderDocument(RenderTreeBuilder builder, PersonalDocument document, bool openInNewTab)
        {
            string tempUrl = "/n/directproviders/personaldocuments.ashx?action=getdocument&filename=" + Uri.EscapeDataString(document.Filename);

            builder.OpenComponent<MatListItem>(0);
            builder.AddAttribute(1, "Class", "wow animate__fadeIn");
            builder.AddAttribute(2, "title", document.Filename);
            if (openInNewTab)
            {
                // Only current documents get target "_blank".
                builder.AddAttribute(3, "target", "_blank");
            }
            // The callback is created with this component as receiver, so the component re-renders
            // after the awaited download call completes.
            builder.AddAttribute(4, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, async e =>
            {
                // ToAbsoluteUri resolves the path against the app's base URI; the file name is
                // passed unescaped for the saved file's name.
                await fileService.DownloadFileAsync(nav.ToAbsoluteUri(tempUrl).ToString(), document.Filename);
            }));
            builder.AddAttribute(5, "ChildContent", (RenderFragment)(content => RenderDocumentContent(content, document)));
            builder.CloseComponent();

            // This mobile-only note shows OriginNote as plain text outside the list item, while
            // RenderDocumentContent shows it only as a tooltip on an icon.
            if (!string.IsNullOrEmpty(document.OriginNote))
            {
                builder.OpenElement(6, "div");
                builder.AddAttribute(7, "class", "mdc-list__custom__note mdc-list__custom_onlyMobile");
                builder.AddMarkupContent(8, InfoIconMarkup + " ");
                // AddContent HTML-encodes the note, unlike AddMarkupContent, which is used just
                // for the constant icon markup.
                builder.AddContent(9, document.OriginNote);
                builder.CloseElement();
            }
        }

        private void RenderDocumentContent(RenderTreeBuilder builder, PersonalDocument document)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "personal-docs__item");
            builder.AddMarkupContent(2, "<span class=\"fal fa-file-pdf fa-lg pdf-icon personal-docs__item-icon\"></span>");

            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "personal-docs__item-file");

            builder.OpenElement(5, "h3");
            builder.AddAttribute(6, "class", "personal-docs__item-title heading__h3 ");
            builder.AddContent(7, document.Filename);
            builder.CloseElement();

            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "personal-docs__item-categories");
            builder.OpenElement(10, "span");
            builder.AddAttribute(11, "class", "personal-docs__item-cat");
            builder.AddContent(12, !string.IsNullOrEmpty(document.Category) ? document.Category : NoBreakSpace);
            builder.CloseElement();
            builder.AddContent(13, " ");
            builder.OpenElement(14, "span");
            builder.AddAttribute(15, "class", "personal-docs__item-cat");
            // Formats the date as two-digit day and month, four-digit year and 24-hour time.
            builder.AddContent(16, !string.IsNullOrEmpty(document.Date.ToString("dd-MM-yyyy HH:mm")) ? document.Date.ToString("dd-MM-yyyy HH:mm") : NoBreakSpace);
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(17, "span");
            builder.AddAttribute(18, "class", "personal-docs__item-note");
            if (!string.IsNullOrEmpty(document.OriginNote))
            {
                builder.OpenComponent<MatTooltip>(19);
                builder.AddAttribute(20, "Tooltip", document.OriginNote);
                builder.AddAttribute(21, "Position", MatTooltipPosition.Left);
                builder.AddAttribute(22, "Wrap", true);
                // MatTooltip's child content takes a ForwardRef context; this fragment ignores it
                // and renders only the info icon.
                builder.AddAttribute(23, "ChildContent", (RenderFragment<ForwardRef>)(context => tooltipContent => tooltipContent.AddMarkupContent(0, InfoIconMarkup)));
                builder.CloseComponent();
            }
            else
            {
                // An empty span keeps the note column present in rows that have no OriginNote.
                builder.AddMarkupContent(24, "<span>&nbsp;</span>");
            }
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// If the container or its PasswordEnc is null, no files are requested and the page shows
        /// only the header row with an empty list.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            egusercontainer = await tenantClient.GetCurrentEGUserAsync(false);
            if (egusercontainer != null && egusercontainer.PasswordEnc != null)
            {
                personalDocuments = await tenantClient.GetUserPersonalFiles();
            }
            // loaded is set even when nothing was fetched, so the placeholder list is always
            // replaced once this method gets past the awaits.
            loaded = true;
            // Asks for a render in the loaded branch, which is the branch that contains the
            // element with id personalDocsId that the following script call names.
            StateHasChanged();

            await JSRuntime.InvokeVoidAsync("stickyheader", "personalDocsId");
        }
    }
}
