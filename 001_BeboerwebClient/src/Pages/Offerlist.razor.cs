/*
 * A page that shows the signed-in user's housing offers in three lists (unanswered, in progress,
 * answered) and lets them answer, sign or download files for an offer. Initialization loads the
 * user, and only when that user and its PasswordEnc are non-null does it load settings, the member
 * and the first unanswered offers. It then always loads the other two lists through GetAllOffsers
 * and may auto-accept an offer named in the "acceptoffer" query parameter. The boolean fields are
 * read by the markup to drive spinners, "load more" buttons, the confirmation dialog and the
 * Penneo signing steps.
 */
namespace Beboerweb.Client.Pages
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net.Http;
    using System.Threading.Tasks;

    using Beboerweb.Client.Custom_Components.Language;
    using Beboerweb.Client.Services;
    using Beboerweb.Client.Services.DownloadableFiles;
    using Beboerweb.Client.Services.tenants;
    using Beboerweb.Shared.Models;
    using Beboerweb.Shared.Models.NemLeje;
    using Beboerweb.Shared.Models.NemLeje.PenneoIntegration;

    using Blazored.SessionStorage;

    using MatBlazor;

    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.WebUtilities;
    using Microsoft.JSInterop;

    using Newtonsoft.Json;

    [Route("/offerlist")]
    [Route("/boligtilbud")]
    public partial class Offerlist : LanguageSettingsComponent
    {
        [Inject] private IDownloadFileService fileService { get; set; }

        [Inject] private NavigationManager navManager { get; set; }

        [Inject] private IMatToaster Toaster { get; set; }

        [Inject] private ICurrentTenantClient currentTenantClient { get; set; }

        [Inject] private ITenantSettingsClient settingClient { get; set; }

        [Inject] private ISessionStorageService sessionStorage { get; set; }

        [Inject] private WishlistOfferlistClient offerlistClient { get; set; }

        [Inject] private TenantClient tenantClient { get; set; }

        [Inject] private IJSRuntime JSRuntime { get; set; }

        private MemberContainer member = new MemberContainer();

        private EgUserContainer egusercontainer = new EgUserContainer();

        private List<MemberOffer> unanswered = new List<MemberOffer>();

        private List<MemberOffer> inprogress = new List<MemberOffer>();

        private List<MemberOffer> answered = new List<MemberOffer>();

        /// <summary>
        /// Set after the first loading step whether or not a user was found, so the markup can
        /// leave its initial state.
        /// </summary>
        private bool loaded;

        /// <summary>
        /// Together with answeringCurrentOfferId, marks which offer has an answer request in
        /// flight; answerOffer sets both and clears both when it finishes.
        /// </summary>
        private bool answeringOffer = false;

        private string answeringCurrentOfferId = string.Empty;

        /// <summary>
        /// Set only when a fetch returns exactly as many offers as were requested, which is taken
        /// to mean more may exist.
        /// </summary>
        private bool showLoadMoreAnswered = false;
        private bool showLoadMoreInprogress = false;

        /// <summary>
        /// Page sizes sent to the server; loadMore grows each by 40, so in-progress requests go 20,
        /// 60, 100 and answered requests go 10, 50, 90.
        /// </summary>
        private int answeredOffersAmount = 10;
        private int inProgressOffersAmount = 20;

        /// <summary>
        /// Set by GetAllOffsers when the matching list comes back empty.
        /// </summary>
        private bool noAnsweredOffers = false;
        private bool noInProgressOffers = false;

        private bool loadingAnswered = false;
        private bool loadingInprogress = false;

        /// <summary>
        /// Dialog state: SelectMemberOffer fills these three fields and CancelDialog resets them to
        /// an empty offer and action.
        /// </summary>
        private bool dialogIsOpen;

        private string selectedMemberOfferAction = "";

        private MemberOffer selectedMemberOffer = new MemberOffer();

        /// <summary>
        /// True only when the tenant setting "UsePenneoToAcceptAnswers" is exactly the string
        /// "true".
        /// </summary>
        private bool UsePenneoSigningAccept = false;

        /// <summary>
        /// Defaults to true; only the exact setting value "false" turns it off.
        /// </summary>
        private bool UseCoSigners = true;

        private bool PenneoAdditionalSigner = false;

        /// <summary>
        /// True while answerOfferBySigning waits for signing links.
        /// </summary>
        private bool PenneoWaitForDocuments = false;

        /// <summary>
        /// Signers and links returned by GetOfferSigningLinks for the offer being signed.
        /// </summary>
        private List<SignerInformation> listofPenneoSigners = new List<SignerInformation>();


        private MatTheme wishlistThemeBtnRed = new MatTheme()
        {
            Primary = "var(--color-red);",
            OnPrimary = "white"
        };

        private MatTheme wishlistThemeBtnGreen = new MatTheme()
        {
            Primary = "var(--color-green);",
            OnPrimary = "white"
        };

        private MatTheme offerlistThemeBtnGreen = new MatTheme()
        {
            Primary = "var(--color-green);",
            OnPrimary = "white"
        };

        private MatTheme offerlistThemeBtnRed = new MatTheme()
        {
            Primary = "var(--color-red);",
            OnPrimary = "white"
        };

        private MatTheme offerlistThemeBtnBlue = new MatTheme()
        {
            Primary = "var(--color-blue29);",
            OnPrimary = "white"
        };

        private MemberOffer hay = new MemberOffer();

        protected override async Task OnInitializedAsync()
        {
            // The whole settings, member and unanswered load is skipped when no user or no
            // PasswordEnc is returned, leaving the empty defaults.
            this.egusercontainer = await this.tenantClient.GetCurrentEGUserAsync(false);
            if (this.egusercontainer != null && this.egusercontainer.PasswordEnc != null)
            {
                var settings = await this.settingClient.GetSettings();
                this.member = await this.tenantClient.GetEGUserMemberContainer();
                this.unanswered = await this.offerlistClient.GetUnansweredOffers(10);

                // The comparisons below are case-sensitive, so a setting of "True" leaves the
                // Penneo flag false.
                var checkPenneo1 = settings["UsePenneoToAcceptAnswers"].ToString();
                var checkCoSigners = settings["UseCoSigners"].ToString();
                if (checkPenneo1 == "true")
                {
                    this.UsePenneoSigningAccept = true;
                }

                if (checkCoSigners == "false")
                {
                    this.UseCoSigners = false;
                }
            }

            // Rendering here lets the unanswered list show while the in-progress and answered
            // lists are still being fetched.
            this.loaded = true;

            this.StateHasChanged();
            await this.GetAllOffsers().ConfigureAwait(true);

            var uri = this.navManager.Uri;
            var query = new Uri(uri).Query;
            // The value is read as company-department-tenancy; for example "12-3-45" becomes [12,
            // 3, 45] and is matched against CompanyNo, DepartmentNo and TenancyNo.
            var hasOfferToAccept = QueryHelpers.ParseQuery(query).TryGetValue("acceptoffer", out var offerToAccept);
            if (hasOfferToAccept)
            {
                List<int> tenancyToAccept = offerToAccept.ToString().Split("-").Select(int.Parse).ToList();
                var offertoAccept =
                    this.unanswered.Where(o => o.CompanyNo == tenancyToAccept[0]
                                               && o.DepartmentNo == tenancyToAccept[1]
                                               && o.TenancyNo == tenancyToAccept[2]).FirstOrDefault();
                // Only offers already in the loaded unanswered list can be auto-accepted; with no
                // match nothing happens.
                if (offertoAccept != null)
                {
                    // Started without awaiting, so initialization completes while the answer
                    // request runs.
                    answerOffer(offertoAccept, "accept");
                }
            }
        }

        /// <summary>
        /// Reloads the in-progress and answered lists using the current page sizes and recomputes
        /// the empty and load-more flags.
        /// </summary>
        private async Task GetAllOffsers()
        {
            this.loadingAnswered = true;
            this.loadingInprogress = true;
            // A reload after an answer sets these again from the new lists.
            this.noInProgressOffers = false;
            this.noAnsweredOffers = false;
            this.showLoadMoreInprogress = false;
            this.showLoadMoreAnswered = false;
            this.StateHasChanged();
            // The two lists are fetched one after the other, not in parallel.
            this.inprogress = await this.offerlistClient.GetInprogressOffers(this.inProgressOffersAmount);

            this.answered = await this.offerlistClient.GetAnsweredOffers(this.answeredOffersAmount);
            if (!this.inprogress.Any())
            {
                this.noInProgressOffers = true;
            }

            if (!this.answered.Any())
            {
                this.noAnsweredOffers = true;
            }

            // For example, with inProgressOffersAmount at 20, getting exactly 20 offers back shows
            // the load-more button, while 19 hides it.
            if (this.inprogress.Count() == this.inProgressOffersAmount)
            {
                this.showLoadMoreInprogress = true;
            }

            if (this.answered.Count() == this.answeredOffersAmount)
            {
                this.showLoadMoreAnswered = true;
            }

            this.StateHasChanged();

            // These are cleared after the render above, so the markup sees them as false only on
            // the next render.
            this.loadingAnswered = false;
            this.loadingInprogress = false;
        }

        /// <summary>
        /// Opens the confirmation dialog for an offer; the action string is kept until the dialog
        /// is answered or cancelled.
        /// </summary>
        public void SelectMemberOffer(MemberOffer offer, string action)
        {
            this.dialogIsOpen = true;
            this.selectedMemberOffer = offer;
            this.selectedMemberOfferAction = action;
        }

        public void CancelDialog()
        {
            this.dialogIsOpen = false;
            this.selectedMemberOffer = new MemberOffer();
            this.selectedMemberOfferAction = string.Empty;
        }

        /// <summary>
        /// Each call refetches the whole list from the start with a size 40 larger, rather than
        /// fetching only the next page. Any type other than "inprogress" or "answered" does
        /// nothing.
        /// </summary>
        public async Task loadMore(string type)
        {
            if (type == "inprogress")
            {
                this.loadingInprogress = true;
                this.showLoadMoreInprogress = false;
                // Clearing the list first empties the display while the larger request runs.
                this.inprogress = new List<MemberOffer>();

                this.inProgressOffersAmount = this.inProgressOffersAmount + 40;
                this.inprogress = await this.offerlistClient.GetInprogressOffers(this.inProgressOffersAmount);

                if (this.inprogress.Count() == this.inProgressOffersAmount)
                {
                    this.showLoadMoreInprogress = true;
                }

                this.loadingInprogress = false;
                this.StateHasChanged();
            }
            else if (type == "answered")
            {
                this.loadingAnswered = true;
                this.showLoadMoreAnswered = false;
                this.answered = new List<MemberOffer>();
                this.answeredOffersAmount = this.answeredOffersAmount + 40;
                this.answered = await this.offerlistClient.GetAnsweredOffers(this.answeredOffersAmount);
                if (this.answered.Count() == this.answeredOffersAmount)
                {
                    this.showLoadMoreAnswered = true;
                }

                this.loadingAnswered = false;
                this.StateHasChanged();
            }
        }

        /// <summary>
        /// Refreshes the user and member data and rerenders; the offer lists are left as they are.
        /// </summary>
        private async Task reloadMember()
        {
            this.egusercontainer = await this.tenantClient.GetCurrentEGUserAsync(false);
            this.member = await this.tenantClient.GetEGUserMemberContainer();
            this.StateHasChanged();
        }

        /// <summary>
        /// A missing URL or file name only shows an error toast. Otherwise a sticky loading toast
        /// is shown, the URL is resolved against the app's base address, and once the download call
        /// returns all toasts are cleared.
        /// </summary>
        public async Task DownloadFile(string url, string fileName)
        {
            if (string.IsNullOrEmpty(url) || string.IsNullOrEmpty(fileName))
            {
                this.ShowToast(this.CurrentLanguageHashtable["ERROR"].ToString(), string.Empty, MatToastType.Danger, default, 5000);
                return;
            }

            this.ShowToast(this.CurrentLanguageHashtable["LOADING"].ToString(), string.Empty, MatToastType.Info, true, 5000);

            await this.fileService.DownloadFileAsync(this.navManager.ToAbsoluteUri(url).ToString(), fileName);

            this.Toaster.Clear();
        }

        /// <summary>
        /// Gathers the base URI plus the current tenant's backend URL and API key name, then asks
        /// the offer client for signing links for this offer and member. answeringCurrentOfferId is
        /// set here but not cleared.
        /// </summary>
        private async void answerOfferBySigning(MemberOffer memberOffer, bool UseAdditionalSigner)
        {
            var domain = this.navManager.BaseUri;

            var currentTenant = await this.currentTenantClient.GetCurrentTenantAsync();
            var nemlejeUrl = currentTenant.NemlejeBackendUrl;
            var apiKeyName = currentTenant.ApiKeyName;
            this.PenneoWaitForDocuments = true;
            this.StateHasChanged();
            this.answeringCurrentOfferId = memberOffer.OfferId;
            this.listofPenneoSigners = await this.offerlistClient
                .GetOfferSigningLinks(memberOffer, this.member, UseAdditionalSigner, domain, nemlejeUrl, apiKeyName);
            this.PenneoWaitForDocuments = false;
            this.StateHasChanged();
        }

        /// <summary>
        /// Closes the dialog before sending the answer; the offer to answer is already held in
        /// memberOffer, so CancelDialog resetting selectedMemberOffer does not affect the request.
        /// </summary>
        private async void answerOffer(MemberOffer memberOffer, string answer, string comment = "")
        {
            this.answeringCurrentOfferId = memberOffer.OfferId;
            this.answeringOffer = true;
            this.CancelDialog();
            this.StateHasChanged();
            var response = await this.offerlistClient.AnswerOffers(memberOffer, answer, comment).ConfigureAwait(false);

            // On success all three lists are reloaded, with the unanswered list fetched again at
            // size 10; on failure the lists stay as they were.
            if (response.IsSuccess)
            {
                this.ShowToast(this.CurrentLanguageHashtable["ANSWERREGISTERED"].ToString(), string.Empty, MatToastType.Success, default, 5000);
                this.unanswered = await this.offerlistClient.GetUnansweredOffers(10);
                await this.GetAllOffsers();
            }
            else
            {
                this.ShowToast(this.CurrentLanguageHashtable["ERROR"].ToString(), string.Empty, MatToastType.Danger, default, 5000);
            }

            // Runs on both success and failure, so the in-flight markers are always cleared.
            this.answeringCurrentOfferId = string.Empty;
            this.answeringOffer = false;
            this.StateHasChanged();
        }

        /// <summary>
        /// The toaster configuration is shared, so each call overwrites the settings used for the
        /// toast it adds. The class always includes "custom-mattoaster", with any extra class
        /// appended after a space.
        /// </summary>
        public void ShowToast(string message, string _className, MatToastType type, bool sticky = false, int dur = 5000)
        {
            this.Toaster.Configuration.RequireInteraction = sticky;
            this.Toaster.Configuration.VisibleStateDuration = dur;
            this.Toaster.Configuration.Class = !string.IsNullOrEmpty(_className)
                ? "custom-mattoaster " + _className
                : "custom-mattoaster";
            this.Toaster.Add(message, type);
        }

        private bool isToggle;
        /// <summary>
        /// The returned class starts with a space so it can be appended directly to another class
        /// string; it switches between the two names as Toggle flips isToggle.
        /// </summary>
        private string expandedClass
        {
            get
            {
                if (this.isToggle)
                {
                    return " search-results__base";
                }
                return " search-results__expanded";
                        }
        }


        private void Toggle()
                {
            this.isToggle = !this.isToggle;
                }

        private async void showOfferItem(MemberOffer item)
        {
            // Calls the page's JavaScript function "togglecard" with this offer's id.
            await this.JSRuntime.InvokeVoidAsync("togglecard", item.OfferId);
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
            {
            if (firstRender)
            {
                // Runs once, on the first render only, calling the same JavaScript function with
                // an empty id.
                await this.JSRuntime.InvokeVoidAsync("togglecard", string.Empty);
            }
        }
    }
}
