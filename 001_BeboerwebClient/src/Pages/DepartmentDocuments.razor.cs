/*
 * Blazor page that lists a tenant's department documents and lets the user narrow them by
 * department and by category, building its markup through RenderTreeBuilder calls. On first load
 * it fetches the current user, that user's departments and the document types, preselects the
 * category named in the route, reads a setting that can hide empty categories, and fetches the
 * documents of the first department. GetDocuments refetches for selectedDepartment and rebuilds
 * the offered categories, while documentTypeSelected keeps documentTypesSeleced, the label and
 * documentsSelected in step; changeDepartment runs both, in that order. BuildRenderTree only reads
 * this shared state, showing placeholder rows until loaded is set and then documentsSelected
 * newest first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Beboerweb.Shared.Models.NemLeje;
using Beboerweb.Client.Services;
using Beboerweb.Client.Shared;
using Blazored.SessionStorage;
using MatBlazor;
using Microsoft.JSInterop;
using Beboerweb.Client.Custom_Components.Language;

namespace Beboerweb.Client.Pages
{
    /// <summary>
    /// Three routes reach the same page, and only the second one fills Category. A request to the
    /// plain or the Danish path starts with no category preselected.
    /// </summary>
    [Route("/departmentdocuments")]
    [Route("/departmentdocuments/{Category}")]
    [Route("/afdelingsdokumenter")]
    public class DepartmentDocuments : LanguageSettingsComponent
    {
        [Inject] private ITenantSettingsClient settingsClient { get; set; }
        [Inject] private ISessionStorageService sessionStorage { get; set; }
        [Inject] private DepartmentClient departmentClient { get; set; }
        [Inject] private TenantClient tenantClient { get; set; }
        /// <summary>
        /// Route parameter. Clearing it in documentTypeSelected changes how the filter behaves from
        /// then on.
        /// </summary>
        [Parameter] public string Category { get; set; }

        [Inject] private IJSRuntime JSRuntime { get; set; }

        private List<PersonalDocument> personalDocuments = new List<PersonalDocument>();

        /// <summary>
        /// Holds the current user from OnInitializedAsync. It is passed to GetUserTenantDepartments
        /// to look up that user's departments.
        /// </summary>
        private EgUserContainer egusercontainer = new EgUserContainer();

        private List<DepartmentDocumentType> documentTypes = new List<DepartmentDocumentType>();
        /// <summary>
        /// Full type list fetched once on load. documentTypes starts as the very same list object
        /// and may later be swapped for a trimmed subset, so GetDocuments resets from this field.
        /// The type objects stay shared between both lists, which keeps their selected flags across
        /// refetches.
        /// </summary>
        private List<DepartmentDocumentType> allDocumentTypes = new List<DepartmentDocumentType>();
        /// <summary>
        /// Every document from the last fetch for selectedDepartment. documentsSelected is derived
        /// from this list by category.
        /// </summary>
        private List<DepartmentDocumentNiceFile> documents = new List<DepartmentDocumentNiceFile>();
        private List<DepartmentDocumentNiceFile> documentsSelected = new List<DepartmentDocumentNiceFile>();

        /// <summary>
        /// Names of the ticked departments, in the order they were ticked. Only the first match in
        /// userDepartments order is used for fetching.
        /// </summary>
        private List<string> selectedUserDepartments = new List<string>();
        private List<DepartmentShortInfo> userDepartments = new List<DepartmentShortInfo>();
        /// <summary>
        /// Department whose company and department numbers drive the fetch. It is replaced on load
        /// by the first user department, which can be null.
        /// </summary>
        private DepartmentShortInfo selectedDepartment = new DepartmentShortInfo();

        /// <summary>
        /// Stays false until OnInitializedAsync finishes, even when the user lookup fails. The list
        /// therefore never stays on placeholders.
        /// </summary>
        private bool loaded = false;
        private bool hideEmptyDocumentCategories = false;

        /// <summary>
        /// Names of the categories the user has ticked. Both the label count and the document
        /// filter are computed from this list.
        /// </summary>
        private List<string> documentTypesSeleced = new List<string>();
        /// <summary>
        /// Bound to the category selector's value, but the filtering itself never reads it.
        /// </summary>
        private string selectedDocumentType = "";
        public string categoryLabel = "";

        /// <summary>
        /// One empty skeleton row, repeated while the page is still loading.
        /// </summary>
        private const string LoadingItemMarkup =
            "<div class=\"item\">" +
            "<span class=\"fal  fa-lg pdf-iconX item__icon loading\"></span>" +
            "<div class=\"item__file\">" +
            "<h3 class=\"item__title loading\"></h3>" +
            "<div class=\"item__categories loading\"><span></span></div>" +
            "<span class=\"item__date loading\"></span>" +
            "</div>" +
            "</div>";

        /// <summary>
        /// PDF icon shared by the header row and every document row.
        /// </summary>
        private const string PdfIconMarkup = "<span class=\"fal fa-file-pdf fa-lg pdf-icon item__icon\"></span>";

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The fixed sequence numbers mark each source position for Blazor's diffing. Rows
            // built inside a loop reuse the same numbers, and the numbers must stay constant when
            // the tree is edited.
            builder.OpenElement(0, "main");
            builder.AddAttribute(1, "class", "department-document pattern-background minafdeling debugx");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "base-layout");

            builder.OpenElement(4, "section");
            builder.AddAttribute(5, "class", "component itemlist-component cases-component department-header js-contscroll");
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "mat-layout-grid");
            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "mat-layout-grid-inner");

            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "mat-layout-grid-cell mat-layout-grid-cell-span-4 mat-layout-grid-cell-span-4__custom  ");
            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "componentX icon-banner-componentX containerX mat-layout-grid-cell mat-layout-grid-cell-span-4 ");
            builder.OpenComponent<HeaderBlock>(14);
            builder.AddAttribute(15, "IconName", "fa-folder-open");
            builder.AddAttribute(16, "IconSize", "fa-4x");
            builder.AddAttribute(17, "Title", CurrentLanguageHashtable["DEPARTMENTDOCUMENTS"].ToString());
            builder.AddAttribute(18, "Class", "deparmtmentdocuments");
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(19, "div");
            builder.AddAttribute(20, "class", "mat-layout-grid-cell mat-layout-grid-cell-span-8 wrap-section");
            builder.OpenElement(21, "div");
            builder.AddAttribute(22, "class", "filter-dropdown");

            // The department selector only appears for users with two or more departments. Users
            // with a single department cannot switch, so changeDepartment is never reached for
            // them.
            if (userDepartments.Count() > 1)
            {
                builder.OpenElement(23, "fieldset");
                builder.AddAttribute(24, "class", "filter-dropdown__fieldset ");
                builder.OpenComponent<MatSelect<DepartmentShortInfo>>(25);
                builder.AddAttribute(26, "Outlined", true);
                builder.AddAttribute(27, "Label", "Vælg afdeling");
                builder.AddAttribute(28, "Class", "multi-select filter-dropdown__selector select-outlined-white input-outlined-text-white");
                builder.AddAttribute(29, "FullWidth", true);
                builder.AddAttribute(30, "Value", selectedDepartment);
                // Picking an option through the selector only replaces selectedDepartment and does
                // not refetch anything. Refetching happens through the checkboxes below.
                builder.AddAttribute(31, "ValueChanged", EventCallback.Factory.Create<DepartmentShortInfo>(this, (DepartmentShortInfo value) => selectedDepartment = value));
                builder.AddAttribute(32, "ValueExpression", (Expression<Func<DepartmentShortInfo>>)(() => selectedDepartment));
                builder.AddAttribute(33, "ChildContent", (RenderFragment)(options =>
                {
                    foreach (var department in userDepartments)
                    {
                        options.OpenComponent<MatCheckbox<bool>>(34);
                        options.AddAttribute(35, "Value", department.selected);
                        // The checkbox's new value is ignored here, because changeDepartment flips
                        // department.selected itself.
                        options.AddAttribute(36, "ValueChanged", EventCallback.Factory.Create<bool>(this, new Func<bool, Task>((bool e) => changeDepartment(department))));
                        options.AddAttribute(37, "Label", department.Name);
                        options.CloseComponent();
                    }
                }));
                builder.CloseComponent();
                builder.CloseElement();
            }

            builder.OpenElement(39, "fieldset");
            builder.AddAttribute(40, "class", "filter-dropdown__fieldset");
            builder.OpenComponent<MatSelect<string>>(41);
            builder.AddAttribute(42, "Outlined", true);
            builder.AddAttribute(43, "Label", categoryLabel);
            builder.AddAttribute(44, "Class", "multi-select  filter-dropdown__selector select-outlined-white input-outlined-text-white");
            builder.AddAttribute(45, "Value", selectedDocumentType);
            builder.AddAttribute(46, "ValueChanged", EventCallback.Factory.Create<string>(this, (string value) => selectedDocumentType = value));
            builder.AddAttribute(47, "ValueExpression", (Expression<Func<string>>)(() => selectedDocumentType));
            builder.AddAttribute(48, "ChildContent", (RenderFragment)(options =>
            {
                foreach (var documentType in documentTypes)
                {
                    options.OpenComponent<MatCheckbox<bool>>(49);
                    options.AddAttribute(50, "Value", documentType.selected);
                    // As with departments, the new checkbox value is discarded, since
                    // documentTypeSelected toggles documentType.selected on its own.
                    options.AddAttribute(51, "ValueChanged", EventCallback.Factory.Create<bool>(this, new Action<bool>((bool e) => documentTypeSelected(documentType))));
                    options.AddAttribute(52, "Label", documentType.prettyname);
                    options.CloseComponent();
                }
            }));
            builder.CloseComponent();
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(53, "section");
            builder.AddAttribute(54, "role", "contentinfo");
            builder.AddAttribute(55, "aria-label", "List of documents");

            if (!loaded)
            {
                builder.OpenComponent<MatList>(56);
                builder.AddAttribute(57, "ChildContent", (RenderFragment)(list =>
                {
                    // Twelve placeholder rows stand in for the list until loaded is true.
                    for (int i = 0; i < 12; i++)
                    {
                        list.OpenComponent<MatListItem>(58);
                        list.AddAttribute(59, "Class", "wow animate__fadeIn ");
                        list.AddAttribute(60, "ChildContent", (RenderFragment)(item => item.AddMarkupContent(61, LoadingItemMarkup)));
                        list.CloseComponent();
                    }
                }));
                builder.CloseComponent();
            }
            else
            {
                builder.OpenComponent<MatList>(62);
                builder.AddAttribute(63, "Class", "mdc-list__custom listme");
                builder.AddAttribute(64, "ChildContent", (RenderFragment)(list =>
                {
                    list.OpenComponent<MatListItem>(65);
                    // The Id headerme is what OnInitializedAsync later passes to the stickyheader
                    // script.
                    list.AddAttribute(66, "Id", "headerme");
                    list.AddAttribute(67, "Class", "wow animate__fadeIn mdc-list__custom__header");
                    list.AddAttribute(68, "ChildContent", (RenderFragment)(item =>
                    {
                        item.OpenElement(69, "div");
                        item.AddAttribute(70, "class", "item");
                        item.AddMarkupContent(71, PdfIconMarkup);
                        item.OpenElement(72, "div");
                        item.AddAttribute(73, "class", "item__file");
                        item.OpenElement(74, "h3");
                        item.AddAttribute(75, "class", "item__title");
                        item.AddContent(76, CurrentLanguageHashtable["FILENAME"]);
                        item.CloseElement();
                        item.OpenElement(77, "div");
                        item.AddAttribute(78, "class", "item__categories");
                        item.OpenElement(79, "span");
                        item.AddContent(80, CurrentLanguageHashtable["CATEGORY"].ToString());
                        item.CloseElement();
                        item.CloseElement();
                        item.OpenElement(81, "span");
                        item.AddAttribute(82, "class", "item__date");
                        item.AddContent(83, CurrentLanguageHashtable["DATE"]);
                        item.CloseElement();
                        item.CloseElement();
                        item.CloseElement();
                    }));
                    list.CloseComponent();

                    // Sorts newest first by FileDate without changing documentsSelected itself.
                    foreach (var fi in documentsSelected.OrderByDescending(fn => fn.FileDate))
                    {
                        list.OpenComponent<MatListItem>(84);
                        list.AddAttribute(85, "Class", "wow animate__fadeIn");
                        list.AddAttribute(86, "target", "_blank");
                        list.AddAttribute(87, "Href", fi.Path);
                        list.AddAttribute(88, "title", fi.Filename);
                        list.AddAttribute(89, "ChildContent", (RenderFragment)(item =>
                        {
                            item.OpenElement(90, "div");
                            item.AddAttribute(91, "class", "item");
                            item.AddMarkupContent(92, PdfIconMarkup);
                            item.OpenElement(93, "div");
                            item.AddAttribute(94, "class", "item__file");
                            item.OpenElement(95, "h3");
                            item.AddAttribute(96, "class", "item__title heading__h3 ");
                            item.AddContent(97, fi.Filename);
                            item.CloseElement();
                            item.OpenElement(98, "div");
                            item.AddAttribute(99, "class", "item__categories");
                            item.OpenElement(100, "span");
                            item.AddContent(101, fi.PrettyTypeName);
                            item.CloseElement();
                            item.CloseElement();
                            item.OpenElement(102, "span");
                            item.AddAttribute(103, "class", "item__date");
                            // The slash in this custom format is the culture's date separator, so
                            // the output follows the current culture.
                            item.AddContent(104, fi.FileDate.ToString("dd/MM/yyyy"));
                            item.CloseElement();
                            item.CloseElement();
                            item.CloseElement();
                        }));
                        list.CloseComponent();
                    }
                }));
                builder.CloseComponent();
            }

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        protected override async Task OnInitializedAsync()
        {
            // With no user, or a user whose PasswordEnc is null, nothing else is fetched. The page
            // then shows only the header row and the default lists.
            egusercontainer = await tenantClient.GetCurrentEGUserAsync(false);
            if (egusercontainer != null && egusercontainer.PasswordEnc != null)
            {
                categoryLabel = CurrentLanguageHashtable["CHOOSECATEGORY"].ToString();
                userDepartments = await departmentClient.GetUserTenantDepartments(egusercontainer);
                // Null when the user has no department; then there are no documents to fetch.
                selectedDepartment = userDepartments.FirstOrDefault();
                // Both fields now point to one list object. Marking a type as selected below
                // therefore marks it in allDocumentTypes as well.
                documentTypes = allDocumentTypes = await departmentClient.GetDepartmentDocumentTypes();
                if (!string.IsNullOrEmpty(Category))
                {
                    // Marks the first type whose name equals the route category. The category is
                    // not added to documentTypesSeleced here; documentTypeSelected records it on
                    // the user's first category toggle.
                    for (int i = 0; i < documentTypes.Count(); i++)
                    {
                        if (documentTypes[i].name == Category)
                        {
                            documentTypes[i].selected = true;
                            break;
                        }
                    }
                    // The label reads one chosen category whenever Category is non-empty, even if
                    // no type name matched it.
                    categoryLabel = "1 " + CurrentLanguageHashtable["CHOSENCATEGORIES"].ToString();
                }
                var settings = await settingsClient.GetSettings();
                try
                {
                    // Any exception while reading or parsing the setting leaves
                    // hideEmptyDocumentCategories false, which keeps every category on offer. For
                    // example, "true" or "True" both parse, while other text throws and is
                    // swallowed.
                    hideEmptyDocumentCategories = Convert.ToBoolean(settings["hideEmptyDocumentCategories"].ToString());
                }
                catch (Exception)
                {
                }

                // Must run after documentTypes and the setting are loaded, because the types are
                // passed to the filtered fetch and then trimmed to the department's categories.
                if (selectedDepartment != null)
                    await GetDocuments();
            }

            // loaded is set on both paths so that the list replaces the placeholders.
            // StateHasChanged then triggers a render before the script is called with the header
            // item's Id.
            loaded = true;
            StateHasChanged();
            await JSRuntime.InvokeVoidAsync("stickyheader", "headerme");
        }




        /// <summary>
        /// Refetches the documents with all types, trims the offered categories to this department's
        /// when the setting asks for it, and rebuilds documentsSelected. When Category is set, only
        /// that category is shown.
        /// </summary>
        async Task GetDocuments()
        {
            // The fetch uses the company and department numbers of the department picked in the
            // selector (selectedDepartment).
            documentTypes = allDocumentTypes;
            // The full type list is sent with the request, so the fetch always covers every
            // category. Narrowing to ticked categories happens locally afterwards.
            documents = await departmentClient.GetDepartmentDocumentsFiltered(selectedDepartment.CompanyNo, selectedDepartment.DepartmentNo, documentTypes);
            if (hideEmptyDocumentCategories)
            {
                List<DepartmentDocumentType> types = new List<DepartmentDocumentType>();


                // Keeps only the types that have at least one fetched document with the same
                // TypeName and a non-blank PrettyTypeName. For example, with types A, B and C and
                // documents only of A and C, documentTypes becomes a new list holding A and C.
                if (documentTypes.Any() && documents.Any())
                {


                    foreach (var dt in documentTypes)
                    {
                        if (documents.Where(d => d.TypeName == dt.name && !string.IsNullOrWhiteSpace(d.PrettyTypeName)).Any())
                        {
                            types.Add(dt);
                        }
                    }


                    // If nothing matches, the full list stays on offer instead of an empty
                    // selector. allDocumentTypes is never trimmed, so the next call starts again
                    // from every type.
                    if (types.Any())
                    {
                        documentTypes = types;
                    }
                }


            }
            if (!string.IsNullOrEmpty(Category))
            {
                // Where runs lazily, and ToList forces the predicate over every offered type. Each
                // selected flag is set to whether that type's name equals Category, and the
                // resulting list is discarded.
                documentTypes.Where(x =>

                {
                    if (x.name == Category)
                        return x.selected = true;
                    else
                        return x.selected = false;
                }

            ).ToList();
                // Only documents of the route category are shown, regardless of
                // documentTypesSeleced.
                documentsSelected = documents.Where(y => y.TypeName == Category).ToList();
            }
            else
            {
                // This reuses the documents list itself rather than a copy.
                documentsSelected = documents;
            }


            StateHasChanged();

        }

        /// <summary>
        /// Toggles one department and refetches for the resulting choice. If A, B and C are listed
        /// and the user ticks C and then A, selectedUserDepartments is C, A, but A is picked
        /// because the search follows userDepartments order. Unticking every department falls back
        /// to the first department.
        /// </summary>
        async Task changeDepartment(DepartmentShortInfo department)
        {
            if (department != null)
            {
                // Flips the flag directly, since the checkbox callback passes no usable value.
                department.selected = !department.selected;
                if (department.selected)
                    selectedUserDepartments.Add(department.Name);

                else
                    selectedUserDepartments = selectedUserDepartments.Where(x => x != department.Name).ToList();

            }

            if (selectedUserDepartments.Any())
            {
                selectedDepartment = userDepartments.Where(d => selectedUserDepartments.Contains(d.Name)).First();
            }
            else
            {
                selectedDepartment = userDepartments.First();
            }
            // After refetching, documentTypeSelected(null) reapplies the current category
            // selection to the new documents and sets the label to match it.
            await GetDocuments();
            // Without this call, documentsSelected would keep the unfiltered or route-filtered
            // result from GetDocuments even while other categories are ticked.
            documentTypeSelected(null);
            StateHasChanged();

        }

        /// <summary>
        /// Toggles a category and rebuilds documentsSelected. A null type skips the toggle and only
        /// sets the label from the current selection and reapplies the filter.
        /// </summary>
        private void documentTypeSelected(DepartmentDocumentType type)
        {
            if (type != null)
            {
                // The flag lives on the shared type object, so the tick survives a later
                // GetDocuments that swaps documentTypes.
                type.selected = !type.selected;

                if (!string.IsNullOrEmpty(Category))
                {
                    // Looks up the route category among the types currently offered. It is null
                    // when hiding empty categories has trimmed that category away.
                    var cat = documentTypes.Where(c => c.name == Category).Any() ? documentTypes.Where(c => c.name == Category).First() : null;
                    // The contains check prevents the route category from being recorded twice on
                    // later toggles.
                    if (cat != null && cat.selected && !documentTypesSeleced.Contains(cat.name))
                        documentTypesSeleced.Add(cat.name);
                }


                if (type.selected)
                    documentTypesSeleced.Add(type.name);

                else
                {
                    // Rebuilding the list removes every occurrence of the name.
                    documentTypesSeleced = documentTypesSeleced.Where(x => x != type.name).ToList();
                    // Deselecting the route category clears Category, so it no longer adds to the
                    // GetDocuments filter.
                    if (type.name == Category)
                        Category = string.Empty;
                }

                // The route category is already recorded in documentTypesSeleced above, so the
                // list alone gives the count. For example, two picked types make the label read
                // "2 " plus the chosen-categories text.
                var selectedCount = documentTypesSeleced.Count;

                if (selectedCount > 0)
                    categoryLabel = selectedCount + " " + CurrentLanguageHashtable["CHOSENCATEGORIES"].ToString();
                else
                    categoryLabel = CurrentLanguageHashtable["CHOOSECATEGORY"].ToString();

                // This call only re-renders with the new label; the filter below still runs and
                // re-renders again.
                StateHasChanged();
            }
            else
            {
                // The label is computed from documentTypesSeleced alone, without touching any
                // flags. After a department change with two ticked names, for example, it reads "2
                // " followed by the chosen-categories text.
                categoryLabel = documentTypesSeleced.Any() ? documentTypesSeleced.Count + " " + CurrentLanguageHashtable["CHOSENCATEGORIES"].ToString() : CurrentLanguageHashtable["CHOOSECATEGORY"].ToString();
            }


            // Matching is by TypeName against the ticked names. With A and C ticked and documents
            // of A, B and C, only the A and C documents remain.
            if (documentTypesSeleced.Any())
            {
                documentsSelected = documents.Where(d => documentTypesSeleced.Contains(d.TypeName)).ToList();
            }
            else
            {
                // With no ticks, every fetched document is shown, including other documents of the
                // route category.
                documentsSelected = documents;
            }

            StateHasChanged();

        }



    }
}
