/*
 * Runs the page where a signed-in user picks a case type, fills in that type's form and submits it
 * as a case. OnInitializedAsync loads the tenant name, the user container, the content types
 * offered to the user and the settings. A type chosen from the grid or given in the route then
 * goes through OnContentTypeChanged, which loads the form metadata and case texts, decides whether
 * a conditions panel comes first and whether signing is required, and prefills caseItem from the
 * user's data. HandleValidSubmit saves caseItem and then either opens the signing dialog or
 * navigates to the new case. The markup is built by hand in BuildRenderTree, where the flags
 * displayForms, showConditions, isLoading and displayPenneoUrl choose which fragments appear.
 */
using BlazorInputFile;
using Beboerweb.Client.Custom_Components.Language;
using Beboerweb.Client.Services;
using Beboerweb.Client.Services.tenants;
using Beboerweb.Shared;
using Beboerweb.Shared.Models.Eltevia;
using Blazored.SessionStorage;
using MatBlazor;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Net.Http;
using System.Threading.Tasks;
using Beboerweb.Shared.Models.MiscObjects;
using Beboerweb.Shared.Models.NemLeje;
using System.Text.RegularExpressions;

namespace Beboerweb.Client.Pages
{
    /// <summary>
    /// Only the second route fills ContentType; "/createcase" and "/opret-sag" leave it empty,
    /// which OnInitializedAsync treats as a request for the type grid.
    /// </summary>
    [Route("/createcase")]
    [Route("/createcase/{Contenttype}")]
    [Route("/opret-sag")]
    public class CreateCase : LanguageSettingsComponent
    {
        [Inject] private IMatToaster Toaster { get; set; }
        [Inject] IJSRuntime JSRuntime { get; set; }
        [Inject] NavigationManager navigationManager { get; set; }
        [Inject] ISessionStorageService sessionStorage { get; set; }
        [Inject] HttpClient http { get; set; }
        [Inject] ICurrentTenantClient currentTenantClient { get; set; }
        [Inject] FormToPdfClient formToPdfClient { get; set; }
        [Inject] TenantClient tenantClient { get; set; }
        [Inject] CaseTextClient caseTextClient { get; set; }
        [Inject] SettingClient settingClient { get; set; }
        [Inject] DocumentLibraryClient documentLibraryClient { get; set; }
        [Inject] FormMetaDataClient formMetaDataClient { get; set; }
        [Inject] CaseClient caseClient { get; set; }
        [Inject] ITargetContentTypeClient contentTypeClient { get; set; }

        /// <summary>
        /// Holds the ShortSystemName of the selected type. The page also writes to it itself,
        /// clearing it to "" to return to the grid and setting it just before navigating, so
        /// LocationChanged can read the current selection from it.
        /// </summary>
        [Parameter] public string ContentType { get; set; }

        /// <summary>
        /// The one model the whole page edits: it is the EditForm model, collects uploaded files,
        /// receives the prefilled user data and gets its Id back from SaveCaseAsync.
        /// </summary>
        Case caseItem = new Case { Active = true };
        /// <summary>
        /// Raw value of the signature setting, or null when no setting has that title;
        /// OnContentTypeChanged searches it for the selected type's name.
        /// </summary>
        private string caseRequiresSignature = string.Empty;
        /// <summary>
        /// Taken from the current tenant's ApiKeyName and passed as the first argument to every
        /// logEvent call and to the PDF conversions.
        /// </summary>
        private string customerName = "";
        /// <summary>
        /// True while the type grid is the active view; OnContentTypeChanged sets it false, and
        /// LocationChanged sets it true again when no valid type is selected.
        /// </summary>
        bool displayForms = true;
        /// <summary>
        /// The Primary values are CSS expressions, so the button colour comes from the stylesheet's
        /// custom properties; this theme is used for grid buttons, the submit button and the dialog
        /// button.
        /// </summary>
        MatTheme createcaseThemeBtnGreen = new MatTheme() { Primary = "var(--color-green);", OnPrimary = "white" };
        MatTheme primaryThemeBtnGreen = new MatTheme() { Primary = "var(--mdc-theme-primary);", OnPrimary = "white" };

        Regex regex = new Regex(@"^[\w\-\.]+@([\w\-]+\.)+[\w\-]{2,4}$");

        /// <summary>
        /// Loaded once in OnInitializedAsync; used both to draw the grid and to look up the
        /// selected type by ShortSystemName or ContentTypeId.
        /// </summary>
        private List<ContentType> contentTypes;
        /// <summary>
        /// Texts for the chosen type, looked up by Key: "Introduction", "Final", or a field's
        /// SystemName for text placed above that field.
        /// </summary>
        private IList<CaseText> caseTexts;
        private IList<Setting> settings;
        /// <summary>
        /// Can be null; OnContentTypeChanged prefills caseItem only when it is set, and it is also
        /// passed to the content-type query.
        /// </summary>
        private EgUserContainer eguserContainer;
        /// <summary>
        /// Set only in the signing branch of HandleValidSubmit; RedirectToPenneo later reads its
        /// URL.
        /// </summary>
        private FormToPdf formToPdf;
        /// <summary>
        /// The most recent file selection. RenderField uses it to show a spinner for each accepted
        /// file until its stream has been read.
        /// </summary>
        private IFileListEntry[] selectedFiles;

        /// <summary>
        /// Uploads files one at a time in selection order, appending each returned FileItem to
        /// caseItem. For a selection of "a.PDF" and "b.docx", the first is lowercased to "a.pdf",
        /// passes the check and is uploaded; the second produces an error toast. If PutFile throws,
        /// the files after it are not processed and the exception leaves the method.
        /// </summary>
        async Task HandleSelection(IFileListEntry[] files)
        {
            selectedFiles = files;
            // The collection is created at the first upload, so caseItem has no file list until a
            // file has been chosen.
            if (caseItem.FileItemCollection == null)
            {
                caseItem.FileItemCollection = new FileItemCollection();
                caseItem.FileItemCollection.fileitems = new List<FileItem>();
            }
            foreach (IFileListEntry d in selectedFiles)
            {
                // The extension check uses lowercase and also allows ".jpeg", which the input's
                // accept list does not name. RenderField repeats the same check when it draws
                // spinners.
                if (d.Name.ToLower().EndsWith(".jpg") || d.Name.ToLower().EndsWith(".jpeg") || d.Name.ToLower().EndsWith(".png") || d.Name.ToLower().EndsWith(".pdf"))
                {
                    var fileItem = await documentLibraryClient.PutFile(d, "CaseFile").ConfigureAwait(false);
                    caseItem.FileItemCollection.fileitems.Add(fileItem);
                }
                else
                {
                    // One sticky-free danger toast per rejected file, shown for 10 seconds.
                    ShowToast(CurrentLanguageHashtable["UNSUPPORTED_FILE_FORMAT"].ToString(), "", MatToastType.Danger, false, 10000);
                }
            }
        }

        /// <summary>
        /// When true, BuildRenderTree shows the conditions panel in place of the form, until
        /// ApproveConditions clears it.
        /// </summary>
        private bool showConditions = false;
        /// <summary>
        /// Decides in HandleValidSubmit whether a saved case is converted and sent for signing
        /// before the user moves on.
        /// </summary>
        bool mustBeSigned = false;
        /// <summary>
        /// Set once the signing link has been opened; it reveals the button that goes to the case.
        /// </summary>
        private bool userHasOpenedDocument = false;
        /// <summary>
        /// While true, RenderHeader draws the loading placeholder in place of the real header.
        /// </summary>
        private bool isLoading = false;

        /// <summary>
        /// The order of the awaits matters. The user container must exist before the content-type
        /// query, which receives it, and before OnContentTypeChanged prefills from it. Settings
        /// must be loaded before the deep-link branch, because OnContentTypeChanged reads settings
        /// directly. Calling that branch earlier would dereference a null list.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            // Each branch below clears this flag again: OnContentTypeChanged at its end, or the
            // else branch directly.
            isLoading = true;

            customerName = (await currentTenantClient.GetCurrentTenantAsync()).ApiKeyName;
            eguserContainer = await tenantClient.GetCurrentEGUserAsync(true);

            // An empty ContentType keeps caseItem.ContentType non-null before any type is chosen.
            caseItem.ContentType = new ContentType();

            // The same container is passed to the query, so which types are offered depends on the
            // current user.
            contentTypes = await contentTypeClient.GetTargetedContentTypesAsync("Case", eguserContainer);
            foreach (ContentType c in contentTypes)
            {
                // The key is the uppercased ShortSystemName, so "repair" looks up "REPAIR". A
                // blank result, or one equal to "['REPAIR']", counts as missing, and the server's
                // Description is kept. Otherwise the translation replaces the Description that the
                // grid and caseItem.Title later use.
                string hashKey = c.ShortSystemName.ToUpper();
                string translation = CurrentLanguageHashtable[hashKey].ToString();
                if (!string.IsNullOrWhiteSpace(translation) && translation != "['" + hashKey + "']")
                {
                    c.Description = translation;
                }
            }

            // This must stay above the deep-link branch; see the ordering note on the method.
            settings = await settingClient.GetSettings();

            // The match is an exact, case-sensitive comparison with ShortSystemName, so
            // "/createcase/Repair" does not select a type named "repair" and falls through to the
            // grid.
            if (!String.IsNullOrEmpty(ContentType) && contentTypes.Any(c => c.ShortSystemName == ContentType))
            {
                //select existing form
                caseItem.ContentType = contentTypes.FirstOrDefault(c => c.ShortSystemName == ContentType);
                // OnContentTypeChanged clears isLoading itself, so this branch does not.
                await OnContentTypeChanged();
            }
            else
            {
                // A deep link to a type the user is not offered shows the type grid instead.
                ContentType = "";
                isLoading = false;
            }
            // Subscribed once per instance and removed in Dispose. Without that removal, the
            // navigation manager would keep calling this handler after the page is gone.
            navigationManager.LocationChanged += LocationChanged;
        }

        /// <summary>
        /// The server delete runs first, and the local list entry is removed only after it
        /// completes; if the delete throws, the file stays listed.
        /// </summary>
        private async Task HandleDeleteFile(EventArgs e, FileItem fileItemToBeDeleted)
        {
            await documentLibraryClient.DeleteFile(fileItemToBeDeleted);
            caseItem.FileItemCollection.fileitems.Remove(fileItemToBeDeleted);
        }

        /// <summary>
        /// Reached only through EditForm's OnValidSubmit. After the save there are three outcomes:
        /// signing is required and the save succeeded, so the case is converted and the dialog
        /// opens; the Id is 0, so an error toast is shown; anything else navigates straight to the
        /// new case.
        /// </summary>
        private async Task HandleValidSubmit()
        {
            // Sticky processing toast; Toaster.Clear below removes it once the save and the
            // logging are done.
            ShowToast(CurrentLanguageHashtable["PLEASE_WAIT_FORM_IS_PROCESSING"].ToString(), "", MatToastType.Info, true, 5000);
            // An Id of 0 coming back from the save is what this method treats as a failed save.
            caseItem.Id = await caseClient.SaveCaseAsync(caseItem);

            // Passes tenant, category, action, the type's Name and the new Id to the page-level
            // JavaScript logEvent function, even when the save returned 0.
            await JSRuntime.InvokeVoidAsync("logEvent", customerName, "Case", "Case created", caseItem.ContentType.Name, caseItem.Id);
            Toaster.Clear();

            // Because Id > 0 is tested here, a failed save of a type that needs signing skips
            // conversion and lands in the Id == 0 branch with the error toast.
            if (mustBeSigned && caseItem.Id > 0)
            {
                ShowToast(CurrentLanguageHashtable["PLEASE_WAIT_FORM_REQUIRES_SIGNATURE"].ToString(), "", MatToastType.Info, true, 5000);
                // The conversion result is kept in formToPdf, because the dialog's open button
                // later reads its URL.
                formToPdf = await formToPdfClient.CaseToPdf(customerName, caseItem);
                if (formToPdf.Success)
                {
                    Toaster.Clear();
                    // Opening the dialog is only a flag; RenderSignatureDialog passes it as IsOpen
                    // on the next render, which StateHasChanged below requests.
                    displayPenneoUrl = true;
                }
                else
                {
                    ShowToast(CurrentLanguageHashtable["AN_ERROR_OCCURRED_WHEN_SIGNING_DOCUMENT"].ToString(), "", MatToastType.Danger, true, 5000);
                }
                StateHasChanged();
            }
            else if (caseItem.Id == 0)
            {
                ShowToast(CurrentLanguageHashtable["ERRORCREATECASE"].ToString(), "", MatToastType.Danger, true, 5000);
            }
            else
            {
                // The relative URI resolves against the app base, giving for example "case/42/new"
                // for Id 42; NavigateToCase builds the same address.
                navigationManager.NavigateTo("case/" + caseItem.Id.ToString() + "/new", false);
            }
        }

        /// <summary>
        /// Expects caseItem.ContentType to be an entry from contentTypes and settings to be loaded.
        /// It fetches the form by ContentTypeId, and the texts, conditions key and signature match
        /// by ShortSystemName. It then prefills contact data and renders before calling the form
        /// script. It runs again on every type change, so prefilled fields overwrite whatever
        /// caseItem held before.
        /// </summary>
        private async Task OnContentTypeChanged()
        {
            // Only this call uses ContentTypeId; everything after it keys on ShortSystemName.
            caseItem.FormMetaData = await formMetaDataClient.GetFormMetaDataAsync("Case", caseItem.ContentType.ContentTypeId);
            // Description has already been replaced by its translation in OnInitializedAsync when
            // one exists, so the title follows the user's language.
            caseItem.Title = caseItem.ContentType.Description;
            // Same missing-translation rule as for types, applied to the form's SystemName;
            // RenderHeader shows the resulting FormMetaData.Description.
            string hashKey = caseItem.FormMetaData.SystemName.ToUpper();
            string translation = CurrentLanguageHashtable[hashKey].ToString();
            if (!string.IsNullOrWhiteSpace(translation) && translation != "['" + hashKey + "']")
            {
                caseItem.FormMetaData.Description = translation;
            }
            // With displayForms false, the form renders as soon as showConditions is also false.
            displayForms = false;

            // A null or empty result makes RenderFormContent and RenderField skip their per-key
            // text blocks.
            caseTexts = await caseTextClient.GetCaseTexts(caseItem.ContentType.ShortSystemName);

            // Unlike the other keys, this one is not uppercased: type "repair" looks up
            // "CASECONDITION_repair". The method only ever sets the flag;
            // HandleContentTypeSelected and ApproveConditions are what clear it.
            if (CurrentLanguageHashtable["CASECONDITION_" + caseItem.ContentType.ShortSystemName].ToString() != "['CASECONDITION_" + caseItem.ContentType.ShortSystemName + "']")
            {
                showConditions = true;
            }


            //Require signature for some content types
            caseRequiresSignature = settings.FirstOrDefault(s => s.Title.Equals("Penneo.ContentTypeRequiresSignature"))?.Value;
            // A null value means no setting titled "Penneo.ContentTypeRequiresSignature" exists,
            // and the match is not attempted.
            if (caseRequiresSignature != null)
            {
                // Matches the escaped type name as a whole word, ignoring case. With the setting
                // "repair, moving", type "Moving" matches and "pair" does not, because \b needs a
                // boundary before "pair". A hyphen also counts as a boundary, so in "key-return"
                // the name "key" matches.
                mustBeSigned = Regex.IsMatch(caseRequiresSignature, @"\b" + Regex.Escape(caseItem.ContentType.ShortSystemName) + @"\b", RegexOptions.IgnoreCase);
            }

            // These copies overwrite caseItem's contact fields every time a type is loaded.
            if (eguserContainer != null)
            {
                caseItem.FullName = eguserContainer.Name;
                caseItem.Address = eguserContainer.Address;
                caseItem.ZipPostalCode = eguserContainer.ZipCity;
                caseItem.Email = eguserContainer.Email;
                caseItem.InteressentNumber = eguserContainer.InternetNo;

                if (eguserContainer.Tenant != null)
                {
                    caseItem.TenancyNumber = eguserContainer.Tenant.TenancyNo;
                    caseItem.HomePhone = eguserContainer.Tenant.HomePhone;
                    caseItem.MobileNumber = eguserContainer.Tenant.MobilePhone;
                    caseItem.CompanyNumber = eguserContainer.Tenant.CompanyNo;
                    caseItem.DepartmentNumber = eguserContainer.Tenant.DepartmentNo;
                    caseItem.TenantNumber = eguserContainer.Tenant.TenantNo;
                    // The "d" format is the current culture's short date pattern; a missing
                    // birthday becomes an empty string.
                    caseItem.Birthday = eguserContainer.Tenant.Birthday.HasValue ? eguserContainer.Tenant.Birthday.Value.ToString("d") : String.Empty;

                    //if selected tenant is not main tenant: find matching tenancy with same companyUnit
                    if (!eguserContainer.Tenant.IsCurrentTenant)
                    {
                        // This lookup runs only when the tenant in the container is not the
                        // current one. Its purpose is to take the address from the tenancy that
                        // belongs to that tenant.
                        List<TenantAndTenancy> tenantAndTenancies;
                        tenantAndTenancies = await tenantClient.GetEGUserTenanciesContainer();
                        if (tenantAndTenancies != null && tenantAndTenancies.Any())
                        {
                            // An entry matches only when all four numbers equal those of the
                            // container's tenant.
                            List<TenantAndTenancy> matchingCompanyUnits = tenantAndTenancies.Where(
                                t => t.Tenant.TenantNo == eguserContainer.Tenant.TenantNo
                                && t.Tenant.TenancyNo == eguserContainer.Tenant.TenancyNo
                                && t.Tenant.DepartmentNo == eguserContainer.Tenant.DepartmentNo
                                && t.Tenant.CompanyNo == eguserContainer.Tenant.CompanyNo
                                ).ToList();


                            // When several entries match, the first is used. The address joins
                            // Address and Location with one space: "Main St 4" and "2 left" become
                            // "Main St 4 2 left".
                            if (matchingCompanyUnits != null && matchingCompanyUnits.Any())
                            {
                                //use the matching tenancy for this tenant
                                TenantAndTenancy tenantAndTenancy = matchingCompanyUnits.First();
                                if (tenantAndTenancy.Tenancy != null)
                                {
                                    caseItem.Address = tenantAndTenancy.Tenancy.Address + " " + tenantAndTenancy.Tenancy.Location;
                                    caseItem.ZipPostalCode = tenantAndTenancy.Tenancy.ZipCity;
                                }
                                if (tenantAndTenancy.Tenant != null)
                                {
                                    caseItem.TenancyNumber = tenantAndTenancy.Tenant.TenancyNo;
                                    caseItem.CompanyNumber = tenantAndTenancy.Tenant.CompanyNo;
                                    caseItem.DepartmentNumber = tenantAndTenancy.Tenant.DepartmentNo;
                                    caseItem.TenantNumber = tenantAndTenancy.Tenant.TenantNo;
                                }
                            }
                        }
                    }
                }
            }

            // Cleared only after every await above, so the header switches from placeholder to
            // title at the same render as the form.
            isLoading = false;

            // The render is forced before the script call so that the form's elements exist in the
            // DOM when createcaseforms runs.
            StateHasChanged();

            await JSRuntime.InvokeVoidAsync("createcaseforms", "OnAfterRenderAsync");
        }

        /// <summary>
        /// Called from a grid button whose id comes from contentTypes, so the lookup finds the
        /// entry that was drawn.
        /// </summary>
        private async Task HandleContentTypeSelected(EventArgs e, string id)
        {
            caseItem.ContentType = contentTypes.FirstOrDefault(c => c.ContentTypeId == id);

            // Clearing the flag here lets OnContentTypeChanged decide afresh for the new type, so
            // a previous type's conditions panel does not carry over.
            showConditions = false;

            // ContentType must be set before NavigateTo, because LocationChanged decides what to
            // load from this field.
            ContentType = caseItem.ContentType.ShortSystemName;
            // The navigation raises LocationChanged, and that handler is what loads the form; this
            // method itself does not call OnContentTypeChanged.
            navigationManager.NavigateTo("/createcase/" + caseItem.ContentType.ShortSystemName, false);

            await JSRuntime.InvokeVoidAsync("logEvent", customerName, "Case", "Contenttype selected", caseItem.ContentType.Name, "");

            StateHasChanged();
        }

        /// <summary>
        /// displayForms is already false at this point, so clearing showConditions is enough for
        /// BuildRenderTree to swap the panel for the form.
        /// </summary>
        private void ApproveConditions()
        {
            showConditions = false;
            JSRuntime.InvokeVoidAsync("createcaseforms", " ApproveConditions()");
        }

        /// <summary>
        /// Shared by back/forward navigation and type selection. An empty ContentType, or one the
        /// user is not offered, returns to the type grid; otherwise the matching form is loaded.
        /// </summary>
        async void LocationChanged(object sender, LocationChangedEventArgs e)
        {
            // Set first so the header shows the placeholder while OnContentTypeChanged awaits its
            // calls.
            isLoading = true;

            if (!String.IsNullOrEmpty(ContentType) && contentTypes.Any(c => c.ShortSystemName == ContentType))
            {
                caseItem.ContentType = contentTypes.FirstOrDefault(c => c.ShortSystemName == ContentType);
                await OnContentTypeChanged();
            }
            else
            {
                // Returning to the grid needs both assignments: BuildRenderTree draws the grid
                // only when ContentType is empty and displayForms is true.
                displayForms = true;
                ContentType = "";

                isLoading = false;
            }
            // The handler is a plain event rather than an EventCallback, so Blazor does not
            // re-render after it by itself; this call does.
            StateHasChanged();
        }

        public override void Dispose()
        {
            // Unsubscribes before base cleanup so the handler can no longer run on a disposed
            // page.
            navigationManager.LocationChanged -= LocationChanged;
            base.Dispose();
        }
        /// <summary>
        /// Sends caseItem as it stands to the test conversion, with no validation and no save; the
        /// transparent span in RenderFormContent is what triggers it.
        /// </summary>
        private Task TestNewCaseToPdf()
        {
            return formToPdfClient.TestCaseToPdf(customerName, caseItem);
        }
        /// <summary>
        /// Runs on blur of a date input and copies the already bound DateValue into the string
        /// Value.
        /// </summary>
        private void SetDateValue(FormMetaDataField formmetadatafield)
        {
            System.Threading.Thread.Sleep(10); //Ugly: in order to make sure properties i´testmode are set before changing value
            // In a custom format, "/" stands for the culture's date separator, so the separator in
            // Value comes from the da-DK culture data and not from the format string.
            var dtfi = new CultureInfo("da-DK").DateTimeFormat;
            formmetadatafield.Value = formmetadatafield.DateValue.ToString("dd/MM/yyyy", dtfi);
        }

        /// <summary>
        /// Flips the checkbox's string Value, treating null as unchecked. null or "false" becomes
        /// "true", and any other value, including an unexpected "yes", becomes "false". BoolValue
        /// is set to match in the same step.
        /// </summary>
        private void HandleCheckboxChanged(FormMetaDataField formmetadatafield)
        {
            string newValue = (formmetadatafield.Value == null || formmetadatafield.Value == "false") ? "true" : "false";
            // The field is found again by SystemName, so if two fields share a name, the first one
            // is changed.
            caseItem.FormMetaData.Fields.FirstOrDefault(x => x.SystemName == formmetadatafield.SystemName).Value = newValue;
            caseItem.FormMetaData.Fields.FirstOrDefault(x => x.SystemName == formmetadatafield.SystemName).BoolValue = (newValue == "true");
        }

       
        /// <summary>
        /// Logs the redirect, sets the flag that reveals the go-to-case button, then opens the
        /// signing URL in a new tab with window.open through JS interop.
        /// </summary>
        private async Task RedirectToPenneo()
        {
            await JSRuntime.InvokeVoidAsync("logEvent", customerName, "Case", "Redirecting to Penneo", "", "");

            // Set before the tab opens. The OnClick EventCallback re-renders this page after the
            // handler, so the extra button appears.
            userHasOpenedDocument = true;

            await JSRuntime.InvokeAsync<object>("open", formToPdf.PenneoUrl, "_blank");
        }

        /// <summary>
        /// Navigates only when the save produced a positive Id; otherwise it shows the generic
        /// error toast and the dialog stays open.
        /// </summary>
        private void NavigateToCase()
        {
            if (!string.IsNullOrEmpty(caseItem.Id.ToString()) && caseItem.Id > 0)
            {
                displayPenneoUrl = false; //only close dialog if redirecting
                navigationManager.NavigateTo("case/" + caseItem.Id.ToString() + "/new", false);
            }
            else
            {
                ShowToast(CurrentLanguageHashtable["AN_UNKNOWN_ERROR_OCCURRED"].ToString(), "", MatToastType.Danger, true, 5000);
            }
        }

        /// <summary>
        /// Bound to the dialog's IsOpen. It becomes true after a successful conversion and false
        /// only when NavigateToCase leaves, because the dialog is built with CanBeClosed false.
        /// </summary>
        bool displayPenneoUrl = false;

        /// <summary>
        /// Toaster.Configuration is set again on each call, so every caller passes duration, extra
        /// class and stickiness explicitly. The class always starts with "custom-mattoaster":
        /// passing "warn" gives "custom-mattoaster warn", and "" gives "custom-mattoaster".
        /// </summary>
        public void ShowToast(string message, string _className, MatToastType type, bool sticky, int dur = 5000)
        {
            Toaster.Configuration.VisibleStateDuration = dur;
            Toaster.Configuration.Class = !string.IsNullOrEmpty(_className) ? "custom-mattoaster " + _className : "custom-mattoaster"; 
            Toaster.Configuration.RequireInteraction = sticky; 

            Toaster.Add(message, type);

        }

        /// <summary>
        /// The sequence numbers are constants so Blazor's diff can match frames between renders.
        /// Three views are possible: grid, conditions, and form plus dialog. Between a navigation
        /// and the end of loading, ContentType can be non-empty while displayForms is still true;
        /// then neither the grid nor the form renders, only the header.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The main element and its base-layout div stay open until the two closing calls at
            // the end of the method, so every fragment below is nested in them.
            builder.OpenElement(0, "main");
            builder.AddAttribute(1, "class", "pattern-background minehenvendelser createcase");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "base-layout");

            builder.OpenElement(4, "section");
            builder.AddAttribute(5, "class", "mat-layout-grid");
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "mat-layout-grid-inner");
            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "mat-layout-grid-cell mat-layout-grid-cell-span-12 mat-layout-grid-cell-span-12__custom  ");
            // Method-group fragments let each view sit in its own method while sharing the
            // sequence space of this builder.
            builder.AddContent(10, (RenderFragment)RenderHeader);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            // The grid needs both conditions; see the in-between state described above.
            if (string.IsNullOrEmpty(ContentType) && displayForms)
            {
                builder.AddContent(11, (RenderFragment)RenderContentTypes);
            }

            // The conditions panel appears when the flag is set; it is not exclusive with the
            // grid, since LocationChanged does not clear showConditions.
            if (showConditions)
            {
                builder.AddContent(12, (RenderFragment)RenderConditions);
            }

            // The dialog is rendered together with the form, and whether it is visible is decided
            // by displayPenneoUrl.
            if (!showConditions && !displayForms)
            {
                builder.AddContent(13, (RenderFragment)RenderCaseForm);
                builder.AddContent(14, (RenderFragment)RenderSignatureDialog);
            }

            // Closes the base-layout div and the main element opened at the top.
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// The hasForm test mirrors the form's render condition and also requires FormMetaData. The
        /// header then shows the form's translated description and the type's ShortSystemName as
        /// its class; otherwise it shows the generic create-case title.
        /// </summary>
        private void RenderHeader(RenderTreeBuilder builder)
        {
            if (!isLoading)
            {
                bool hasForm = caseItem != null && caseItem.FormMetaData != null && !showConditions && !displayForms;
                builder.OpenComponent<Beboerweb.Client.Shared.HeaderBlock>(0);
                builder.AddAttribute(1, "IconName", "fa-file-plus");
                builder.AddAttribute(2, "IconSize", "fa-4x");
                builder.AddAttribute(3, "Title", hasForm ? caseItem.FormMetaData.Description : CurrentLanguageHashtable["CREATE_CASE_HEADER"].ToString());
                builder.AddAttribute(4, "Class", hasForm ? caseItem.ContentType.ShortSystemName : "createcase");
                builder.CloseComponent();
            }
            else
            {
                // Static markup with the loading classes stands in for the header until isLoading
                // is cleared.
                builder.AddMarkupContent(5, "<div class=\"header-block\"><div class=\"header-block__logo\"><span class=\"fas fa-4x header-block__icon loading loading faq__icon-loading\"></span></div><h2 class=\"header-block__title loading loading-h3 faq__icon-text-loading\"></h2></div>");
            }
        }

        /// <summary>
        /// Draws one card per type, reusing the same sequence numbers on each pass, so the diff
        /// matches cards by position. Each card's id is its ShortSystemName.
        /// </summary>
        private void RenderContentTypes(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "section");
            builder.AddAttribute(1, "class", "createcase__section");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "createcase__grid");

            if (contentTypes != null)
            {
                foreach (ContentType contentType in contentTypes)
                {
                    builder.OpenElement(4, "div");
                    builder.AddAttribute(5, "class", "createcase__grid-box orph-card-box-shadow");
                    builder.AddAttribute(6, "id", contentType.ShortSystemName);
                    builder.AddMarkupContent(7, "<span class=\"fal fa-file-alt fa-3x\"></span>");
                    builder.OpenElement(8, "p");
                    builder.AddAttribute(9, "class", "createcase__grid-title");
                    builder.AddAttribute(10, "title", contentType.Description);
                    builder.AddContent(11, contentType.Description);
                    builder.CloseElement();

                    builder.OpenComponent<MatThemeProvider>(12);
                    builder.AddAttribute(13, "Theme", createcaseThemeBtnGreen);
                    builder.AddAttribute(14, "ChildContent", (RenderFragment)(buttonBuilder =>
                    {
                        buttonBuilder.OpenComponent<MatButton>(15);
                        buttonBuilder.AddAttribute(16, "Raised", true);
                        buttonBuilder.AddAttribute(17, "Class", "");
                        // The C# foreach variable is fresh on each pass, so every button's lambda
                        // captures its own contentType and selects the type of its own card.
                        buttonBuilder.AddAttribute(18, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, (MouseEventArgs e) => HandleContentTypeSelected(e, contentType.ContentTypeId)));
                        buttonBuilder.AddAttribute(19, "Label", CurrentLanguageHashtable["CREATE_CASE"].ToString());
                        buttonBuilder.CloseComponent();
                    }));
                    builder.CloseComponent();
                    builder.CloseElement();
                }
            }

            builder.CloseElement();
            builder.CloseElement();
        }

        private void RenderConditions(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "section");
            builder.AddAttribute(1, "class", "sub-component case-paragraph");
            builder.OpenElement(2, "h1");
            builder.AddAttribute(3, "class", "createcase__heading-condition");
            builder.AddContent(4, CurrentLanguageHashtable["CONDITIONS"]);
            builder.CloseElement();

            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "text-section");
            // The condition text goes in as plain content, so it is HTML-encoded, unlike the case
            // texts in the form.
            builder.AddContent(7, CurrentLanguageHashtable["CASECONDITION_" + caseItem.ContentType.ShortSystemName].ToString());
            builder.CloseElement();

            builder.OpenComponent<MatThemeProvider>(8);
            builder.AddAttribute(9, "Theme", primaryThemeBtnGreen);
            builder.AddAttribute(10, "ChildContent", (RenderFragment)(buttonBuilder =>
            {
                buttonBuilder.OpenComponent<MatButton>(11);
                buttonBuilder.AddAttribute(12, "Raised", true);
                buttonBuilder.AddAttribute(13, "Class", "");
                // ApproveConditions only flips the flag; the EventCallback's re-render then shows
                // the form.
                buttonBuilder.AddAttribute(14, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ApproveConditions));
                buttonBuilder.AddAttribute(15, "Label", CurrentLanguageHashtable["CREATE_INQUIRY"].ToString());
                buttonBuilder.CloseComponent();
            }));
            builder.CloseComponent();

            builder.CloseElement();
        }

        /// <summary>
        /// Wraps the fields in an EditForm on caseItem, so the submit button reaches
        /// HandleValidSubmit only after validation of caseItem passes.
        /// </summary>
        private void RenderCaseForm(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "section");
            builder.AddAttribute(1, "class", "createcase__form");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "createcase__form-wrapper");

            builder.OpenComponent<EditForm>(4);
            builder.AddAttribute(5, "Model", caseItem);
            // The EditContext argument is not used; HandleValidSubmit works on caseItem directly.
            builder.AddAttribute(6, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, HandleValidSubmit));
            builder.AddAttribute(7, "class", "createcase__form-js createcase__form-edit");
            // The cast turns RenderFormContent into the child content that EditForm calls with its
            // EditContext.
            builder.AddAttribute(8, "ChildContent", (RenderFragment<EditContext>)RenderFormContent);
            builder.CloseComponent();

            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Validator and summary come first, then the introduction, the fields, the final text, the
        /// submit button and the transparent test span.
        /// </summary>
        private RenderFragment RenderFormContent(EditContext context) => builder =>
        {
            // DataAnnotationsValidator applies the attributes on Case itself. The metadata fields
            // carry HTML required and pattern attributes.
            builder.OpenComponent<DataAnnotationsValidator>(0);
            builder.CloseComponent();
            builder.OpenComponent<ValidationSummary>(1);
            builder.CloseComponent();

            // Repeats the form's render condition inside the fragment, so nothing inside the form
            // is built until a form is loaded.
            if (caseItem != null && caseItem.FormMetaData != null && !showConditions && !displayForms)
            {
                if (caseTexts != null && caseTexts.Count > 0)
                {
                    builder.OpenElement(2, "div");
                    builder.AddAttribute(3, "class", "text-section createcase__markup markup-overwrite");
                    // The text is inserted as raw HTML through MarkupString, not encoded.
                    builder.AddContent(4, (MarkupString)caseTexts.FirstOrDefault(x => x.Key == "Introduction")?.Text);
                    builder.CloseElement();
                }

                // Fields whose SystemName starts with "Case" are not rendered, so a field named
                // "CaseTitle" is skipped while "Phone" is shown.
                foreach (FormMetaDataField field in caseItem.FormMetaData.Fields.Where(f => !f.SystemName.StartsWith("Case")))
                {
                    // Every field shares sequence 5 and gets its own nested fragment, so each
                    // field's frames are diffed inside that fragment. The lambda captures this
                    // pass's field.
                    builder.AddContent(5, (RenderFragment)(fieldBuilder => RenderField(fieldBuilder, field)));
                }

                builder.OpenElement(6, "div");
                builder.AddAttribute(7, "class", "text-section createcase__markup markup-overwrite");
                // Inserted as raw HTML after the fields. This block has no emptiness test around
                // it, unlike the introduction.
                builder.AddContent(8, (MarkupString)caseTexts.FirstOrDefault(x => x.Key == "Final")?.Text);
                builder.CloseElement();

                builder.OpenElement(9, "div");
                builder.AddAttribute(10, "class", "createcase__submitBtn");
                builder.OpenComponent<MatThemeProvider>(11);
                builder.AddAttribute(12, "Theme", createcaseThemeBtnGreen);
                builder.AddAttribute(13, "ChildContent", (RenderFragment)(buttonBuilder =>
                {
                    buttonBuilder.OpenComponent<MatButton>(14);
                    buttonBuilder.AddAttribute(15, "Raised", true);
                    // Type "submit" is what makes this button submit the enclosing EditForm.
                    buttonBuilder.AddAttribute(16, "Type", "submit");
                    buttonBuilder.AddAttribute(17, "Label", CurrentLanguageHashtable["SUBMIT"].ToString());
                    buttonBuilder.AddAttribute(18, "Class", "createcase__submitBtn-js");
                    buttonBuilder.CloseComponent();
                }));
                builder.CloseComponent();
                builder.CloseElement();

                // A transparent-text span that runs TestNewCaseToPdf on click.
                builder.OpenElement(19, "div");
                builder.OpenElement(20, "span");
                builder.AddAttribute(21, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, TestNewCaseToPdf));
                builder.AddAttribute(22, "style", "cursor:pointer; color:transparent; width:15px");
                builder.AddContent(23, "testpdf");
                builder.CloseElement();
                builder.CloseElement();
            }
        };

        /// <summary>
        /// Builds one fieldset per field: an optional text keyed by SystemName, the input chosen by
        /// InputType, and an error span. The cases use separate sequence ranges so their frames
        /// never collide.
        /// </summary>
        private void RenderField(RenderTreeBuilder builder, FormMetaDataField field)
        {
            // A field's text is looked up only when some case texts exist, and it is inserted as
            // raw HTML.
            if (caseTexts != null && caseTexts.Count > 0)
            {
                builder.OpenElement(0, "div");
                builder.AddAttribute(1, "class", "text-section createcase__markup markup-overwrite");
                builder.AddContent(2, (MarkupString)caseTexts.FirstOrDefault(x => x.Key == field.SystemName)?.Text);
                builder.CloseElement();
            }

            // This changes the field during rendering: once a Description is present, Name holds
            // it from then on.
            if (!string.IsNullOrWhiteSpace(field.Description))
            {
                field.Name = field.Description;
            }

            // Ids come from SystemName: a field "phone" gets "fieldset-phone" here and
            // "error-msg-phone" on its error span.
            builder.OpenElement(3, "fieldset");
            builder.AddAttribute(4, "class", "createcase__fieldset fieldset-" + field.SystemName);
            builder.AddAttribute(5, "id", "fieldset-" + field.SystemName);

            switch (field.InputType)
            {
                // "newline" renders an empty span inside its fieldset, with no input.
                case "newline":
                    builder.AddMarkupContent(6, "<span></span>");
                    break;

                // The checked state is left to the browser's native toggle. The click handler
                // flips Value and BoolValue once per click, so the two stay in step.
                case "checkbox":
                    builder.OpenElement(7, "label");
                    builder.AddAttribute(8, "class", "control control-checkbox");
                    builder.AddContent(9, field.Name);
                    builder.OpenElement(10, "input");
                    builder.AddAttribute(11, "id", field.SystemName);
                    builder.AddAttribute(12, "type", "checkbox");
                    builder.AddAttribute(13, "name", field.Name);
                    // The value attribute carries the string Value ("true", "false" or null), not
                    // a checked state.
                    builder.AddAttribute(14, "value", field.Value);
                    builder.AddAttribute(15, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, (MouseEventArgs e) => HandleCheckboxChanged(field)));
                    builder.AddAttribute(16, "class", "createcase__field createcase__input createcase__input-checkbox");
                    builder.CloseElement();
                    builder.AddMarkupContent(17, "<div class=\"control_indicator\"></div>");
                    builder.CloseElement();
                    break;

                // A hand-written two-way binding. The value comes from field.Value, the change
                // binder writes the new value back, and a "*" after the label marks a required
                // field.
                case "select":
                    builder.OpenElement(18, "label");
                    builder.AddContent(19, field.Name);
                    builder.AddContent(20, " ");
                    builder.AddContent(21, field.IsRequired ? "*" : "");
                    builder.CloseElement();
                    builder.OpenElement(22, "select");
                    builder.AddAttribute(23, "class", "createcase__field createcase__select");
                    builder.AddAttribute(24, "Id", field.SystemName);
                    builder.AddAttribute(25, "name", field.SystemName);
                    builder.AddAttribute(26, "placeholder", field.Name);
                    builder.AddAttribute(27, "required", field.IsRequired);
                    builder.AddAttribute(28, "value", BindConverter.FormatValue(field.Value));
                    // CreateBinder passes the selected option's value string straight into
                    // field.Value.
                    builder.AddAttribute(29, "onchange", EventCallback.Factory.CreateBinder(this, (string value) => field.Value = value, field.Value));
                    // Tells the renderer that onchange updates "value", so the diff keeps the
                    // attribute in step with what the browser already shows.
                    builder.SetUpdatesAttributeName("value");
                    builder.OpenElement(30, "option");
                    // Placeholder option that is preselected and cannot be picked, so an untouched
                    // required select fails browser validation (only an empty value counts as the
                    // browser's placeholder; "-" passed as a choice).
                    builder.AddAttribute(31, "value", "");
                    builder.AddAttribute(32, "selected", true);
                    builder.AddAttribute(33, "disabled", true);
                    builder.AddContent(34, CurrentLanguageHashtable["CHOOSE"]);
                    builder.CloseElement();
                    // Each option's value and text are the same string, so field.Value stores the
                    // text the user picked.
                    foreach (string option in field.Options)
                    {
                        builder.OpenElement(35, "option");
                        builder.AddAttribute(36, "value", option);
                        builder.AddContent(37, option);
                        builder.CloseElement();
                    }
                    builder.CloseElement();
                    break;

                // A MatTextField bound through AddValueBinding, which uses sequences 45 to 47.
                case "textarea":
                    builder.OpenComponent<MatTextField<string>>(38);
                    builder.AddAttribute(39, "InputClass", "createcase__input createcase__input-textarea");
                    builder.AddAttribute(40, "Class", "custom-textfield-transparent createcase__field input-outlined-text-black");
                    builder.AddAttribute(41, "id", field.SystemName);
                    builder.AddAttribute(42, "Label", field.Name);
                    builder.AddAttribute(43, "name", field.SystemName);
                    builder.AddAttribute(44, "required", field.IsRequired);
                    // This call uses three sequence numbers, which is why the next case starts at
                    // 48.
                    AddValueBinding(builder, 45, field);
                    builder.CloseComponent();
                    break;

                // Bound through DateValue rather than Value. For the datetime-local input, 5 March
                // 2024 at 14:30 is written as "2024-03-05T14:30:00".
                case "datetime":
                    builder.OpenElement(48, "input");
                    builder.AddAttribute(49, "class", "createcase__field createcase__input createcase__input-datetime");
                    builder.AddAttribute(50, "placeholder", field.Name);
                    builder.AddAttribute(51, "id", field.SystemName);
                    builder.AddAttribute(52, "type", "datetime-local");
                    builder.AddAttribute(53, "name", field.SystemName);
                    builder.AddAttribute(54, "required", field.IsRequired);
                    // Uses the invariant culture with a fixed pattern, so the attribute always has
                    // the form the datetime-local input expects.
                    builder.AddAttribute(55, "value", BindConverter.FormatValue(field.DateValue, "yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture));
                    builder.AddAttribute(56, "onchange", EventCallback.Factory.CreateBinder(this, (DateTime value) => field.DateValue = value, field.DateValue, "yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture));
                    builder.SetUpdatesAttributeName("value");
                    builder.AddContent(57, "yyyy-MM-ddTHH:mm");
                    builder.AddContent(58, "yyyy-MM-ddTHH:mm");
                    builder.CloseElement();
                    break;

                // DateValue is bound with the pattern "yyyy-MM-dd". The string Value is set only
                // when the input loses focus, through SetDateValue.
                case "date":
                    builder.OpenElement(59, "input");
                    builder.AddAttribute(60, "class", "createcase__field createcase__input createcase__input-date");
                    builder.AddAttribute(61, "name", field.SystemName);
                    builder.AddAttribute(62, "id", field.SystemName);
                    builder.AddAttribute(63, "type", "date");
                    // Blur normally follows the change event, so SetDateValue copies the date that
                    // was just bound.
                    builder.AddAttribute(64, "onblur", EventCallback.Factory.Create<FocusEventArgs>(this, () => SetDateValue(field)));
                    builder.AddAttribute(65, "placeholder", field.Name);
                    builder.AddAttribute(66, "required", field.IsRequired);
                    // A date of 5 March 2024 is written as "2024-03-05"; the input's change event
                    // parses that form back into DateValue.
                    builder.AddAttribute(67, "value", BindConverter.FormatValue(field.DateValue, "yyyy-MM-dd", CultureInfo.InvariantCulture));
                    builder.AddAttribute(68, "onchange", EventCallback.Factory.CreateBinder(this, (DateTime value) => field.DateValue = value, field.DateValue, "yyyy-MM-dd", CultureInfo.InvariantCulture));
                    builder.SetUpdatesAttributeName("value");
                    builder.AddContent(69, "yyyy-MM-ddTHH:mm");
                    builder.AddContent(70, "yyyy-MM-ddTHH:mm");
                    builder.CloseElement();
                    break;

                // The hidden span carries the required flag as text, "True" or "False", before the
                // input.
                case "email":
                    builder.OpenElement(71, "span");
                    builder.AddAttribute(72, "style", "display:none");
                    builder.AddContent(73, field.IsRequired);
                    builder.CloseElement();
                    builder.OpenComponent<MatStringField>(74);
                    builder.AddAttribute(75, "InputClass", "createcase__input createcase__input-email");
                    builder.AddAttribute(76, "Class", "custom-textfield-transparent input-outlined-text-black");
                    builder.AddAttribute(77, "id", field.SystemName);
                    builder.AddAttribute(78, "Label", field.Name);
                    builder.AddAttribute(79, "name", field.SystemName);
                    builder.AddAttribute(80, "Type", "email");
                    builder.AddAttribute(81, "trim", "true");
                    builder.AddAttribute(82, "required", field.IsRequired);
                    // Passes the email pattern described at its field.
                    builder.AddAttribute(83, "pattern", regex);
                    AddValueBinding(builder, 84, field);
                    builder.CloseComponent();
                    break;

                // The input type is "number", but the value is still bound and stored as a string
                // in field.Value.
                case "number":
                    builder.OpenComponent<MatStringField>(87);
                    builder.AddAttribute(88, "InputClass", "createcase__input createcase__input-number");
                    builder.AddAttribute(89, "Class", "custom-textfield-transparent input-outlined-text-black createcase__field");
                    builder.AddAttribute(90, "id", field.SystemName);
                    builder.AddAttribute(91, "Label", field.Name);
                    builder.AddAttribute(92, "name", field.SystemName);
                    builder.AddAttribute(93, "type", "number");
                    builder.AddAttribute(94, "required", field.IsRequired);
                    AddValueBinding(builder, 95, field);
                    builder.CloseComponent();
                    break;

                // Shows the field name in a span above the input and uses "xxxxxx-xxxx" as the
                // input's label.
                case "cpr":
                    builder.OpenElement(98, "span");
                    builder.AddContent(99, field.Name);
                    builder.CloseElement();
                    builder.OpenComponent<MatStringField>(100);
                    builder.AddAttribute(101, "InputClass", "createcase__input createcase__input-cpr");
                    builder.AddAttribute(102, "Class", "custom-textfield-transparent  input-outlined-text-black createcase__field");
                    builder.AddAttribute(103, "id", field.SystemName);
                    builder.AddAttribute(104, "Label", "xxxxxx-xxxx");
                    builder.AddAttribute(105, "name", field.SystemName);
                    builder.AddAttribute(106, "trim", "true");
                    builder.AddAttribute(107, "required", field.IsRequired);
                    // An HTML pattern must match the whole value: "010203-1234" passes, while
                    // "0102031234" and "010203-12345" fail.
                    builder.AddAttribute(108, "pattern", "\\d{6}-\\d{4}");
                    builder.AddAttribute(109, "autocomplete", "off");
                    AddValueBinding(builder, 110, field);
                    builder.CloseComponent();
                    break;

                // The input allows multiple files and hands each selection to HandleSelection,
                // which uploads them.
                case "upload":
                    builder.OpenElement(113, "div");
                    builder.AddAttribute(114, "class", "submit-button upload-area");
                    builder.AddMarkupContent(115, "<label for=\"uploadFiles\" class=\"upload-area__label\"><span class=\"fal fa-paperclip case__filebox-icon\"></span> Upload fil</label>");
                    builder.OpenComponent<BlazorInputFile.InputFile>(116);
                    builder.AddAttribute(117, "multiple", true);
                    builder.AddAttribute(118, "id", field.SystemName);
                    builder.AddAttribute(119, "OnChange", EventCallback.Factory.Create<IFileListEntry[]>(this, HandleSelection));
                    builder.AddAttribute(120, "accept", ".jpg,.png,.pdf");
                    builder.AddAttribute(121, "class", "case__inputfile");
                    builder.CloseComponent();
                    builder.CloseElement();

                    // Only accepted extensions get an entry, matching what HandleSelection
                    // uploads.
                    if (selectedFiles != null)
                    {
                        foreach (IFileListEntry file in selectedFiles)
                        {
                            if (file.Name.ToLower().EndsWith(".jpg") || file.Name.ToLower().EndsWith(".jpeg") || file.Name.ToLower().EndsWith(".png") || file.Name.ToLower().EndsWith(".pdf"))
                            {
                                // A stream position above zero is taken to mean the upload has
                                // read the file, and the spinner disappears on the next render.
                                bool isUploaded = file.Data.Position > 0;
                                builder.OpenElement(122, "div");
                                builder.AddAttribute(123, "class", "createcase__file");
                                builder.OpenElement(124, "div");
                                if (!isUploaded)
                                {
                                    builder.AddMarkupContent(125, "<span class=\"far fa-spinner-third fa-spin fa-2x\"></span>");
                                }
                                builder.CloseElement();
                                builder.CloseElement();
                            }
                        }
                    }

                    // Lists the files already uploaded, each with a delete button. Each button's
                    // lambda captures its own fileItem.
                    if (caseItem.FileItemCollection != null && caseItem.FileItemCollection.fileitems != null)
                    {
                        builder.OpenElement(126, "div");
                        builder.AddAttribute(127, "class", "createcase__file-list");
                        foreach (FileItem fileItem in caseItem.FileItemCollection.fileitems)
                        {
                            builder.OpenElement(128, "div");
                            builder.AddAttribute(129, "class", "createcase__file-item");
                            builder.OpenElement(130, "div");
                            builder.AddAttribute(131, "class", "createcase__file-names");
                            builder.OpenElement(132, "p");
                            builder.AddAttribute(133, "class", "createcase__p-filename");
                            builder.AddContent(134, fileItem.FileName);
                            builder.CloseElement();
                            builder.CloseElement();

                            builder.OpenComponent<MatIconButton>(135);
                            builder.AddAttribute(136, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, (MouseEventArgs e) => HandleDeleteFile(e, fileItem)));
                            builder.AddAttribute(137, "ChildContent", (RenderFragment)(iconBuilder =>
                                iconBuilder.AddMarkupContent(138, "<span class=\"far fa-trash-alt fa-1x\"></span>")));
                            builder.CloseComponent();
                            builder.CloseElement();
                        }
                        builder.CloseElement();
                    }
                    break;

                // Any other InputType, including an empty one, falls back to a plain text field.
                default:
                    builder.OpenComponent<MatStringField>(139);
                    builder.AddAttribute(140, "Id", field.SystemName);
                    builder.AddAttribute(141, "InputClass", "createcase__input createcase__input-default");
                    builder.AddAttribute(142, "Type", "text");
                    builder.AddAttribute(143, "Class", "custom-textfield-transparent createcase__field input-outlined-text-black x-default-x");
                    builder.AddAttribute(144, "Label", field.Name);
                    builder.AddAttribute(145, "name", field.SystemName);
                    builder.AddAttribute(146, "Required", field.IsRequired);
                    builder.AddAttribute(147, "autocomplete", "off");
                    AddValueBinding(builder, 148, field);
                    builder.CloseComponent();
                    break;
            }

            // Each field gets an error span with a fixed message, whose id comes from SystemName.
            builder.OpenElement(151, "span");
            builder.AddAttribute(152, "class", "createcase__error");
            builder.AddAttribute(153, "id", "error-msg-" + field.SystemName);
            // Only an optional cpr field gets the format message. Required fields of every type,
            // cpr included, get the required-field message.
            if (!field.IsRequired && field.InputType == "cpr")
            {
                builder.AddContent(154, CurrentLanguageHashtable["CPRWRONGFORMAT"]);
            }
            else
            {
                builder.AddContent(155, CurrentLanguageHashtable["INPUTFIELDREQUIRED"]);
            }
            builder.CloseElement();

            builder.CloseElement();
        }

        private void AddValueBinding(RenderTreeBuilder builder, int sequence, FormMetaDataField field)
        {
            builder.AddAttribute(sequence, "Value", field.Value);
            // The change callback writes straight into the field, so the metadata field itself
            // holds the submitted value.
            builder.AddAttribute(sequence + 1, "ValueChanged", EventCallback.Factory.Create<string>(this, (string value) => field.Value = value));
            // The expression names field.Value, which input components use to identify the bound
            // field within the EditContext.
            builder.AddAttribute(sequence + 2, "ValueExpression", (Expression<Func<string>>)(() => field.Value));
        }

        /// <summary>
        /// The dialog is always part of the form view, and displayPenneoUrl controls whether it is
        /// open. It has two text paragraphs and an open-document button, plus a go-to-case button
        /// once the document has been opened.
        /// </summary>
        private void RenderSignatureDialog(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MatDialog>(0);
            // With CanBeClosed false, the only route out shown here is NavigateToCase, which
            // clears displayPenneoUrl before navigating.
            builder.AddAttribute(1, "CanBeClosed", false);
            builder.AddAttribute(2, "IsOpen", displayPenneoUrl);
            // Keeps displayPenneoUrl in step if the dialog reports its own open-state change.
            builder.AddAttribute(3, "IsOpenChanged", EventCallback.Factory.Create<bool>(this, (bool value) => displayPenneoUrl = value));
            builder.AddAttribute(4, "ChildContent", (RenderFragment)(dialogBuilder =>
            {
                dialogBuilder.OpenComponent<MatDialogTitle>(5);
                dialogBuilder.AddAttribute(6, "ChildContent", (RenderFragment)(titleBuilder =>
                    titleBuilder.AddContent(7, CurrentLanguageHashtable["FORM_COMPLETED"])));
                dialogBuilder.CloseComponent();

                dialogBuilder.OpenComponent<MatDialogContent>(8);
                dialogBuilder.AddAttribute(9, "ChildContent", (RenderFragment)(contentBuilder =>
                {
                    contentBuilder.OpenElement(10, "p");
                    contentBuilder.AddContent(11, CurrentLanguageHashtable["FORM_COMPLETED_TEXT1"]);
                    contentBuilder.CloseElement();
                    contentBuilder.OpenElement(12, "p");
                    contentBuilder.AddContent(13, CurrentLanguageHashtable["FORM_COMPLETED_TEXT2"]);
                    contentBuilder.CloseElement();
                }));
                dialogBuilder.CloseComponent();

                dialogBuilder.OpenComponent<MatDialogActions>(14);
                dialogBuilder.AddAttribute(15, "ChildContent", (RenderFragment)(actionsBuilder =>
                {
                    actionsBuilder.OpenComponent<MatThemeProvider>(16);
                    actionsBuilder.AddAttribute(17, "Theme", createcaseThemeBtnGreen);
                    actionsBuilder.AddAttribute(18, "ChildContent", (RenderFragment)(buttonBuilder =>
                    {
                        buttonBuilder.OpenComponent<MatButton>(19);
                        buttonBuilder.AddAttribute(20, "Raised", true);
                        buttonBuilder.AddAttribute(21, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, RedirectToPenneo));
                        buttonBuilder.AddAttribute(22, "Label", CurrentLanguageHashtable["OPEN_DOCUMENT"].ToString());
                        buttonBuilder.CloseComponent();

                        // This button appears only after RedirectToPenneo has set
                        // userHasOpenedDocument.
                        if (userHasOpenedDocument)
                        {
                            buttonBuilder.OpenComponent<MatButton>(23);
                            buttonBuilder.AddAttribute(24, "class", "dialog-btn-extra");
                            buttonBuilder.AddAttribute(25, "Raised", true);
                            buttonBuilder.AddAttribute(26, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, NavigateToCase));
                            buttonBuilder.AddAttribute(27, "Label", CurrentLanguageHashtable["GOTOCASE"].ToString());
                            buttonBuilder.CloseComponent();
                        }
                    }));
                    actionsBuilder.CloseComponent();
                }));
                dialogBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }
}
