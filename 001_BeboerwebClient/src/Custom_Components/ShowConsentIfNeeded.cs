/*
 * Shows a consent banner to the current user when consent info reports unanswered consents. It
 * stays hidden on consent or login pages and when the disableConsent setting is "true".
 * CheckConsentAsync runs at initialization, caches the user and the consent info, and only then
 * subscribes to LocationChanged. From then on every navigation is re-evaluated by
 * CheckForConsentOnLocationChange, which fetches the consent list again. The banner offers a trip
 * to /consent. When CPR, email and mobile are all on record, it also offers answering every
 * outstanding reply at once. Dispose removes the subscription.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Beboerweb.Shared.Models.NemLeje;
using MatBlazor;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using Beboerweb.Client.Custom_Components.Language;
using Beboerweb.Client.Services;
using Microsoft.JSInterop;

namespace Beboerweb.Client.Custom_Components
{
    public class ShowConsentIfNeeded : LanguageSettingsComponent
    {
        /// <summary>
        /// Overwritten by OnDidClickYesToEverythingEvent with the freshly fetched list on each run.
        /// </summary>
        private List<Consent> consents = new List<Consent>();

        private EgUserContainer user;
        /// <summary>
        /// Fetched once and never refreshed, so the location handler keeps relying on the
        /// hasUnansweredConsents value from the first check.
        /// </summary>
        private ConsentInfo consentInfo;
        private bool shouldShowConsentPopup;

        /// <summary>
        /// Only ever set to true, so once shown, the green button stays available for this
        /// instance.
        /// </summary>
        private bool giveConsentToAll;

        private MatTheme mainThemeBtnConsentBlue = new MatTheme() {
            Primary = "var(--color-blue41)",
            OnPrimary = "white",
        };
        private MatTheme mainThemeBtnConsentGreen = new MatTheme()
        {
            Primary = "var(--color-green);",
            OnPrimary = "white",
        };
        
        [Inject]
        private ITenantSettingsClient settingClient { get; set; }

        [Inject] 
        private IMatToaster Toaster { get; set; }

        [Inject]
        private ConsentClient consentClient { get; set; }
        
        [Inject]
        private TenantClient tenantClient { get; set; }
        
        
        [Inject] 
        private NavigationManager navManager { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Returns an empty tree until a check has set the flag.
            if (!shouldShowConsentPopup)
            {
                return;
            }

            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "id", "bottom-sheet");
            builder.AddAttribute(2, "class", "banner-consent");

            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "banner-consent__container animate__animated animate__fadeInUp animate__delay-1s");
            builder.AddAttribute(5, "tabindex", "-1");
            builder.AddAttribute(6, "role", "application");
            builder.AddAttribute(7, "aria-label", "Give consent");
            builder.AddAttribute(8, "aria-hidden", "false");

            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "banner-consent__content");

            builder.OpenElement(11, "h2");
            builder.AddAttribute(12, "class", "banner-consent__title");
            builder.AddContent(13, CurrentLanguageHashtable["DEAR"].ToString());
            builder.AddContent(14, " ");
            // The user is always loaded before any path sets shouldShowConsentPopup to true, so it
            // is present here.
            builder.AddContent(15, user.Name);
            builder.CloseElement();

            builder.OpenElement(16, "p");
            builder.AddAttribute(17, "class", "banner-consent__text");
            builder.AddContent(18, CurrentLanguageHashtable["NO_CONSENT"].ToString());
            builder.CloseElement();

            builder.OpenElement(19, "div");
            builder.AddAttribute(20, "class", "banner-consent__btns");

            builder.OpenComponent<MatThemeProvider>(21);
            builder.AddAttribute(22, "Theme", mainThemeBtnConsentBlue);
            builder.AddAttribute(23, "ChildContent", (RenderFragment)(themeBuilder =>
            {
                themeBuilder.OpenComponent<MatButton>(24);
                themeBuilder.AddAttribute(25, "Raised", true);
                themeBuilder.AddAttribute(26, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnDidClickGoToConsentEvent));
                themeBuilder.AddAttribute(27, "Label", CurrentLanguageHashtable["GIVE_CONSENT"].ToString());
                themeBuilder.CloseComponent();
            }));
            builder.CloseComponent();

            // The second, green button appears only when all three contact details exist.
            if (giveConsentToAll)
            {
                builder.OpenComponent<MatThemeProvider>(30);
                builder.AddAttribute(31, "Theme", mainThemeBtnConsentGreen);
                builder.AddAttribute(32, "ChildContent", (RenderFragment)(themeBuilder =>
                {
                    themeBuilder.OpenComponent<MatButton>(33);
                    themeBuilder.AddAttribute(34, "Raised", true);
                    themeBuilder.AddAttribute(35, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnDidClickYesToEverythingEvent));
                    themeBuilder.AddAttribute(36, "Label", CurrentLanguageHashtable["YES_TO_EVERYTHING"].ToString());
                    themeBuilder.CloseComponent();
                }));
                builder.CloseComponent();
            }

            // Closes the buttons, content, container and outer banner divs, in that order.
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }
        
        protected override async Task OnInitializedAsync()
        {
            await CheckConsentAsync();
        }

        /// <summary>
        /// Subscribed only by CheckConsentAsync, so it runs on every navigation after unanswered
        /// consents were found.
        /// </summary>
        private async void CheckForConsentOnLocationChange(object sender, LocationChangedEventArgs args)
        {
            if (CurrentUriContains("/consent") || CurrentUriContains("/login"))
            {
                shouldShowConsentPopup = false;
                return;
            }
            var settings = await settingClient.GetSettings();
            // Exact, case-sensitive match: "True" does not disable the banner.
            if (settings["disableConsent"].ToString() == "true")
            {
                shouldShowConsentPopup = false;
                return;
            }

            if (consentInfo != null && consentInfo.hasUnansweredConsents)
            {
                if (consentInfo.hasCpr && consentInfo.hasEmail && consentInfo.hasMobile)
                {
                    giveConsentToAll = true;
                }
                
                var consents = await consentClient.GetCurrentEGUserConsent("");
                // When the fresh list is null or empty, shouldShowConsentPopup keeps its previous
                // value.
                if (consents != null && consents.Any())
                {
                    if (!consentClient.ConsentsHasUnansweredReplies(consents))
                    {
                        shouldShowConsentPopup = false;
                    }
                    else
                    {
                        shouldShowConsentPopup = true;
                    }
                    
                }
                StateHasChanged();
            }
        }
        
        public async Task CheckConsentAsync()
        {
            // On these pages it returns before subscribing, so this instance never re-checks on
            // later navigation.
            if (CurrentUriContains("/consent") || CurrentUriContains("/login"))
            {
                return;
            }
            var settings = await settingClient.GetSettings();
            if (settings["disableConsent"].ToString() == "true")
            {
                shouldShowConsentPopup = false;
                return;
            }

            // The user is cached across calls and fetched only while still null.
            if (user == null)
            {
                user = await tenantClient.GetCurrentEGUserAsync();
            }

            if (consentInfo == null)
            {
                consentInfo = await consentClient.GetCurrentEGUserConsentInfo();
            }

            if (consentInfo.hasUnansweredConsents)
            {
                // Subscribes only when there is something to ask; Dispose removes the handler.
                navManager.LocationChanged += CheckForConsentOnLocationChange;
                
                if (user == null)
                {
                    user = await tenantClient.GetCurrentEGUserAsync();
                }
                
                
                // All three contact details must be present to allow answering every consent at
                // once.
                if (consentInfo.hasCpr && consentInfo.hasEmail && consentInfo.hasMobile)
                {
                    giveConsentToAll = true;
                }
                
                shouldShowConsentPopup = true;
            }
        }

        /// <summary>
        /// Plain substring test on the full URI, query included, so "/loginhelp" or
        /// "?next=/consent" also match.
        /// </summary>
        public bool CurrentUriContains(string path)
        {
            return navManager.Uri.Contains(path);
        }
        
        public void OnDidClickGoToConsentEvent()
        {
            HandleConsent();
        }

        /// <summary>
        /// Replies already holding 1 or 3 are left alone and every other reply is answered with 3.
        /// The list is then fetched again to decide the outcome.
        /// </summary>
        public async Task OnDidClickYesToEverythingEvent()
        {
            consents = await consentClient.GetCurrentEGUserConsent("");
            foreach (var aConsent in consents)
            {
                foreach (var aReply in aConsent.replies)
                {
                    if (aReply.reply != 1 && aReply.reply != 3)
                    {
                        // The response is not inspected; success is judged only by the re-fetch
                        // below.
                        var response = await consentClient.AnswerConsent(aConsent.guid, aReply.replycode, 3);
                    }
                }
            }
            
            consents = await consentClient.GetCurrentEGUserConsent("");
            var hasUnansweredConsents = consentClient.ConsentsHasUnansweredReplies(consents);
            // When everything is answered it shows a success toast, hides the banner and
            // force-reloads the current address. Otherwise it shows an error toast and sends the
            // user to the consent page.
            if (!hasUnansweredConsents)
            {
                Toaster.Add(CurrentLanguageHashtable["SAVEDCHANGES"].ToString(), MatToastType.Success);
                shouldShowConsentPopup = false;
                navManager.NavigateTo(navManager.Uri, true);
            }
            else
            {
                Toaster.Add(CurrentLanguageHashtable["ERROR"].ToString(), MatToastType.Dark);
                HandleConsent();
            }
            StateHasChanged();
        }
        
        public void HandleConsent()
        {
            shouldShowConsentPopup = false;
            // Client-side navigation raises LocationChanged, and the handler then sees "/consent"
            // and keeps the banner hidden.
            navManager.NavigateTo("/consent", false);
        }

        public override void Dispose()
        {
            navManager.LocationChanged -= CheckForConsentOnLocationChange;
            base.Dispose();
        }
    }
}
