/*
 * Lays out every page. On most routes it wraps the page body in a fixed app bar with a logo,
 * profile and log-off links, the navigation menu, a drawer with a modal menu, a bottom bar and a
 * consent component. On login and password-renewal routes it renders the body alone. A shared view
 * model is cascaded to every descendant so they can change the drawer state and ask the layout to
 * re-render. Initialization loads the current user and tenant behind a full-screen loader, then a
 * five-minute timer and a navigation listener keep re-running the consent check, which caches the
 * user's consent info until HandleConsent clears it.
 */
using Beboerweb.Shared.Models.Eltevia;
using Beboerweb.Shared.Models.NemLeje;
using Blazored.SessionStorage;
using MatBlazor;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using Timer = System.Timers.Timer;
using System.Linq;
using Beboerweb.Client.Models;
using Beboerweb.Client.Services;
using Beboerweb.Client.Services.tenants;

using Beboerweb.Client.Custom_Components.Language;

namespace Beboerweb.Client.Shared
{
    /// <summary>
    /// As a layout, it receives the routed page as Body and places it inside the drawer content, or
    /// on its own when the chrome is skipped.
    /// </summary>
    public class MainLayout : LayoutComponentBase
    {

        #region Dependency Injection
        [Inject] private ITenantSettingsClient settingsClient { get; set; }
        [Inject] private IJSRuntime JSRuntime { get; set; }
        [Inject] private ICurrentTenantClient currentTenantClient { get; set; }
        [Inject] NavigationClient navigationClient { get; set; }
        [Inject] private ISessionStorageService sessionStorage { get; set; }
        [Inject] private HttpClient httpClient { get; set; }
        [Inject]private NavigationManager navigationManager { get; set; }
        [Inject]private TenantClient tenantClient { get; set; }

        /// <summary>
        /// Filled from the current tenant during initialization and passed to the logPageView
        /// script on the first load and on every later navigation.
        /// </summary>
        string customerName = "";

        #endregion

        /// <summary>
        /// Cascaded to all descendants. It carries the drawer flag and a delegate back to this
        /// layout's StateHasChanged, which OnInitialized sets.
        /// </summary>
        MainLayoutViewModel viewModel = new MainLayoutViewModel();

        private List<MenuNavigationItem> menuNavigationItems;

        /// <summary>
        /// Supplies the labels for the profile and log-off links. Its CurrentLanguageHashtable must
        /// hold the SHOWPROFILE and LOGOUT keys, because the Hashtable indexer returns null for a
        /// missing key and the ToString call then throws during rendering.
        /// </summary>
        LanguageSettingsComponent lngComponent = new LanguageSettingsComponent();
        /// <summary>
        /// Starts as an empty container so the profile link's title can render before the user is
        /// loaded. It is replaced during initialization.
        /// </summary>
        EgUserContainer egusercontainer = new EgUserContainer();
        private Hashtable tags = new Hashtable();

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            // Every render call carries a fixed sequence number that Blazor uses to match content
            // between renders, so the numbers must stay unique and unchanged when editing. Body
            // appears under different numbers in the two branches, so switching branches is
            // treated as new content.
            __builder.OpenComponent<CascadingValue<MainLayoutViewModel>>(0);
            __builder.AddAttribute(1, "Value", viewModel);
            __builder.AddAttribute(2, "ChildContent", (RenderFragment)(__builder2 =>
            {
                __builder2.AddMarkupContent(3, "\r\n\r\n");
                // The login match ignores case but the password-renewal match is case-sensitive,
                // so a URI containing '/renewpassword' in lower case still gets the full layout
                // and the login-redirect component.
                if (!navigationManager.Uri.Contains("/Login", StringComparison.OrdinalIgnoreCase) && !navigationManager.Uri.Contains("/RenewPassword"))
                {
                    __builder2.AddContent(4, "        ");
                    __builder2.OpenComponent<Beboerweb.Client.Custom_Components.Non_view_Components.IfNotLoggedInRedirectToLoginThenReturnToThisPageOnSuccessfulLogin>(5);
                    __builder2.CloseComponent();
                    __builder2.AddMarkupContent(6, "\r\n");
                    __builder2.AddContent(7, "        ");
                    __builder2.OpenComponent<MatAppBarContainer>(8);
                    __builder2.AddAttribute(9, "ChildContent", (RenderFragment)(__builder3 =>
                    {
                        __builder3.AddMarkupContent(10, "\r\n            ");
                        __builder3.OpenComponent<MatAppBar>(11);
                        __builder3.AddAttribute(12, "Fixed", true);
                        __builder3.AddAttribute(13, "id", "header");
                        __builder3.AddAttribute(14, "ChildContent", (RenderFragment)(__builder4 =>
                        {
                            __builder4.AddMarkupContent(15, "\r\n                ");
                            __builder4.OpenComponent<MatAppBarRow>(16);
                            __builder4.AddAttribute(17, "class", "top-bar");
                            __builder4.AddAttribute(18, "ChildContent", (RenderFragment)(__builder5 =>
                            {
                                __builder5.AddMarkupContent(19, "\r\n                    ");
                                __builder5.OpenComponent<MatAppBarSection>(20);
                                __builder5.AddAttribute(21, "class", "logo-container");
                                __builder5.AddAttribute(22, "ChildContent", (RenderFragment)(__builder6 =>
                                {
                                    __builder6.AddMarkupContent(23, "\r\n\r\n                        ");
                                    __builder6.AddMarkupContent(24, "<a href=\"/\" property=\"url\">\r\n                            <figure>\r\n                                <img src=\"/cdn/images/logos/logo.svg\" alt=\"logo\" aria-label=\"logo\">\r\n                            </figure>\r\n                        </a>\r\n                    ");
                                }));
                                __builder5.CloseComponent();
                                __builder5.AddMarkupContent(25, "\r\n                    ");
                                __builder5.OpenComponent<MatAppBarSection>(26);
                                __builder5.AddAttribute(27, "Align", MatAppBarSectionAlign.End);
                                __builder5.AddAttribute(28, "class", "icon-actions");
                                __builder5.AddAttribute(29, "ChildContent", (RenderFragment)(__builder6 =>
                                {
                                    __builder6.AddMarkupContent(30, "\r\n                       \r\n                            ");
                                    __builder6.OpenElement(31, "a");
                                    __builder6.AddAttribute(32, "href", "/profile");
                                    __builder6.AddAttribute(33, "title", egusercontainer.Name);
                                    __builder6.AddAttribute(34, "class", "top-navbar__btn-wrapper");
                                    __builder6.AddMarkupContent(35, "\r\n                                ");
                                    __builder6.OpenElement(36, "span");
                                    __builder6.AddAttribute(37, "class", "fas fa-user");
                                    __builder6.OpenElement(38, "span");
                                    __builder6.AddAttribute(39, "class", "top-navbar__btn-text");
                                    __builder6.AddContent(40, lngComponent.CurrentLanguageHashtable["SHOWPROFILE"].ToString());
                                    __builder6.CloseElement();
                                    __builder6.CloseElement();
                                    __builder6.AddMarkupContent(41, "\r\n                               \r\n\r\n                            ");
                                    __builder6.CloseElement();
                                    __builder6.AddMarkupContent(42, "\r\n                       \r\n                        \r\n                            ");
                                    __builder6.OpenElement(43, "a");
                                    __builder6.AddAttribute(44, "href", "javascript:void(0)");
                                    // The javascript:void(0) href keeps the anchor from navigating
                                    // on its own, so only LogOff runs.
                                    __builder6.AddAttribute(45, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, LogOff));
                                    __builder6.AddAttribute(46, "class", "top-navbar__btn-wrapper");
                                    __builder6.AddMarkupContent(47, "\r\n                                ");
                                    __builder6.OpenElement(48, "span");
                                    __builder6.AddAttribute(49, "class", "far fa-sign-out");
                                    __builder6.OpenElement(50, "span");
                                    __builder6.AddAttribute(51, "class", "top-navbar__btn-text");
                                    __builder6.AddContent(52, lngComponent.CurrentLanguageHashtable["LOGOUT"].ToString());
                                    __builder6.CloseElement();
                                    __builder6.CloseElement();
                                    __builder6.AddMarkupContent(53, "\r\n                               \r\n                            ");
                                    __builder6.CloseElement();
                                    __builder6.AddMarkupContent(54, "\r\n                        \r\n                    ");
                                }));
                                __builder5.CloseComponent();
                                __builder5.AddMarkupContent(55, "\r\n                ");
                            }));
                            __builder4.CloseComponent();
                            __builder4.AddMarkupContent(56, "\r\n                ");
                            __builder4.OpenComponent<MatAppBarRow>(57);
                            __builder4.AddAttribute(58, "class", "bottom-bar");
                            __builder4.AddAttribute(59, "ChildContent", (RenderFragment)(__builder5 =>
                            {
                                __builder5.AddMarkupContent(60, "\r\n                    ");
                                __builder5.OpenComponent<MatAppBarSection>(61);
                                __builder5.AddAttribute(62, "ChildContent", (RenderFragment)(__builder6 =>
                                {
                                    __builder6.AddMarkupContent(63, "\r\n                        ");
                                    __builder6.OpenComponent<NavMenu>(64);
                                    __builder6.CloseComponent();
                                    __builder6.AddMarkupContent(65, "\r\n                    ");
                                }));
                                __builder5.CloseComponent();
                                __builder5.AddMarkupContent(66, "\r\n                ");
                            }));
                            __builder4.CloseComponent();
                            __builder4.AddMarkupContent(67, "\r\n            ");
                        }));
                        __builder3.CloseComponent();
                        __builder3.AddMarkupContent(68, "\r\n\r\n\r\n            ");
                        __builder3.OpenComponent<MatAppBarContent>(69);
                        __builder3.AddAttribute(70, "ChildContent", (RenderFragment)(__builder4 =>
                        {
                            __builder4.AddMarkupContent(71, "\r\n                ");
                            __builder4.OpenComponent<MatDrawerContainer>(72);
                            __builder4.AddAttribute(73, "Class", "drawer");
                            __builder4.AddAttribute(74, "ChildContent", (RenderFragment)(__builder5 =>
                            {
                                __builder5.AddMarkupContent(75, "\r\n                    ");
                                __builder5.OpenComponent<Beboerweb.Client.Custom_Components.PartialViews.ModalMenu>(76);
                                __builder5.CloseComponent();
                                __builder5.AddMarkupContent(77, "\r\n                    ");
                                __builder5.OpenComponent<MatDrawerContent>(78);
                                __builder5.AddAttribute(79, "ChildContent", (RenderFragment)(__builder6 =>
                                {
                                    __builder6.AddMarkupContent(80, "\r\n                        ");
                                    __builder6.AddContent(81, Body);
                                    __builder6.AddMarkupContent(82, "\r\n                    ");
                                }));
                                __builder5.CloseComponent();
                                __builder5.AddMarkupContent(83, "\r\n                ");
                            }));
                            __builder4.CloseComponent();
                            __builder4.AddMarkupContent(84, "\r\n            ");
                        }));
                        __builder3.CloseComponent();
                        __builder3.AddMarkupContent(85, "\r\n\r\n            ");
                        __builder3.OpenComponent<Beboerweb.Client.Custom_Components.PartialViews.BottomNavbar>(86);
                        __builder3.CloseComponent();
                        __builder3.AddMarkupContent(87, "\r\n\r\n        ");
                    }));
                    __builder2.CloseComponent();
                    __builder2.AddMarkupContent(88, "\r\n");
                    __builder2.AddContent(89, "        ");
                    __builder2.OpenComponent<Beboerweb.Client.Custom_Components.ShowConsentIfNeeded>(90);
                    __builder2.CloseComponent();
                    __builder2.AddMarkupContent(91, "\r\n");
                }
                else
                {
                    __builder2.AddContent(92, Body);
                }
                __builder2.AddMarkupContent(93, "\r\n");
                // True only while OnInitializedAsync awaits the user and tenant calls, so the
                // loader covers the first render and disappears once both have returned.
                if (validatingUser)
                {
                    __builder2.AddContent(94, "        ");
                    __builder2.OpenElement(95, "div");
                    __builder2.AddAttribute(96, "class", "fullscreen-loader");
                    __builder2.AddMarkupContent(97, "\r\n            <img src=\"/images/logos/loading.gif\" alt>\r\n");
                    if (validatingUser)
                    {
                        __builder2.AddContent(98, "                ");
                        __builder2.AddMarkupContent(99, "<h1>Logger dig ind</h1>\r\n");
                    }
                    __builder2.AddContent(100, "        ");
                    __builder2.CloseElement();
                    __builder2.AddMarkupContent(101, "\r\n");
                }
                __builder2.AddMarkupContent(102, "\r\n\r\n");
            }));
            __builder.CloseComponent();
        }

        protected override void OnInitialized()
        {
            // Runs before OnInitializedAsync, which Blazor calls after OnInitialized, so
            // Translator has its HTTP client and session storage before any async loading starts.
            Custom_Components.Language.Translator.Setup(httpClient, sessionStorage);
            viewModel.DrawerOpened = false;
            // Descendants need this delegate because changing fields on the cascaded object does
            // not by itself re-render this layout.
            viewModel.MainLayoutStateHasChanged = this.StateHasChanged;
        }

        /// <summary>
        /// Logs off on the server first, then clears the authenticated user in the browser script.
        /// Any exception from that script call is discarded so the redirect still happens. The
        /// false argument keeps the navigation client-side, without a full page reload.
        /// </summary>
        private async void LogOff()
        {
            await tenantClient.LogOffUser();
            try
            {
                await JSRuntime.InvokeVoidAsync("appInsights.clearAuthenticatedUserContext");
            }
            catch (Exception)
            {
            }


            navigationManager.NavigateTo("/Login", false);
        }

        protected override async Task OnInitializedAsync()
        {
            // Set before the first await. Blazor renders once when OnInitializedAsync yields, so
            // that render shows the full-screen loader.
            validatingUser = true;

            egusercontainer = await tenantClient.GetCurrentEGUserAsync();
            var _tenant = await currentTenantClient.GetCurrentTenantAsync();
            customerName = _tenant.CustomerName;
            validatingUser = false;
            // Re-renders right away to drop the loader and show the user's name in the profile
            // link, without waiting for the timer setup and page-view logging below.
            StateHasChanged();

            // System.Timers.Timer keeps raising Elapsed every Interval milliseconds once started,
            // because AutoReset defaults to true. The user is re-fetched and consent re-checked
            // every 300000 ms for as long as the timer lives.
            System.Timers.Timer timer = new System.Timers.Timer();
            timer.Elapsed += async (s, e) =>
            {
                //rerun getuser and recheck consent
                await tenantClient.GetCurrentEGUserAsync();
                CheckConsent();
            };
            timer.Interval = 300000; // 5min
            timer.Start();

            // Logs the first page view. LocationChanged, subscribed on the next line, logs every
            // later one.
            await JSRuntime.InvokeVoidAsync("logPageView", customerName);
            navigationManager.LocationChanged += LocationChanged;
            CheckConsent();
            base.OnInitialized();
        }



        /// <summary>
        /// Cached consent lookup. Null means it must be fetched again, which happens on the first
        /// check and after HandleConsent clears it.
        /// </summary>
        ConsentInfo consentInfo;
        /// <summary>
        /// Set by CheckConsent when unanswered consents exist. Cleared by CheckConsent or
        /// HandleConsent.
        /// </summary>
        bool showConsentPopUp;
        bool validatingUser;
        /// <summary>
        /// Switched on by CheckConsent when the user has CPR, email and mobile on record. No method
        /// in this class sets it back to false.
        /// </summary>
        private bool giveConsentToAll = false;

        private async void CheckConsent()
        {
            // Skips the check on the consent page itself and on login routes. '/consent' is
            // matched case-sensitively, while '/login' ignores case.
            if (!navigationManager.Uri.Contains("/consent") && !navigationManager.Uri.Contains("/login", StringComparison.OrdinalIgnoreCase))
            {
                // The user is re-fetched before the consent info is loaded. The info is then
                // reused across navigations and timer ticks until HandleConsent nulls it.
                if (consentInfo == null)
                {
                    await tenantClient.GetCurrentEGUserAsync();
                    consentInfo = await tenantClient.GetCurrentEGUserConsentInfo();
                }



                if (consentInfo.hasUnansweredConsents)
                {
                    // Example: unanswered consents with CPR, email and mobile all present set both
                    // giveConsentToAll and showConsentPopUp. If any of the three is missing, only
                    // showConsentPopUp is set.
                    if (consentInfo.hasCpr && consentInfo.hasEmail && consentInfo.hasMobile)
                    {
                        
                        giveConsentToAll = true;

                    }


                    showConsentPopUp = true;
                    // Needed because CheckConsent also runs from the timer and the navigation
                    // event, which are not Blazor UI events and so trigger no re-render on their
                    // own.
                    StateHasChanged();
                }
                else
                {
                    showConsentPopUp = false;
                    StateHasChanged();
                }
            }
        }

        /// <summary>
        /// Loads the main-navigation items for the user's groups at most once, skipping the call
        /// when the list is already filled. The groups are read from egusercontainer, which
        /// OnInitializedAsync fills.
        /// </summary>
        private async void GetNavigation()
        {
            if (menuNavigationItems == null)
            {
                await tenantClient.GetCurrentEGUserAsync();
                menuNavigationItems = await navigationClient.GetNavigationAsync(egusercontainer.UserGroups.ToArray(), "Main navigation");

            }
        }



        /// <summary>
        /// Clearing consentInfo forces the next CheckConsent to fetch fresh info after the consent
        /// page, so consents answered there stop raising the pop-up.
        /// </summary>
        private void HandleConsent()
        {
            showConsentPopUp = false;
            consentInfo = null;
            navigationManager.NavigateTo("/consent", false);
        }

        private void GoHome()
        {
            navigationManager.NavigateTo("/", false);
        }

        private void GoToProfile()
        {
            navigationManager.NavigateTo("/profile", false);
        }

        private void ButtonClicked()
        {
            viewModel.DrawerOpened = !viewModel.DrawerOpened;
        }


        /// <summary>
        /// Runs on every navigation. It logs a page view with the customer name and re-checks
        /// consent against the new URI.
        /// </summary>
        private async void LocationChanged(object sender, LocationChangedEventArgs e)
        {
            await JSRuntime.InvokeVoidAsync("logPageView", customerName);
            CheckConsent();
        }




    }

}
