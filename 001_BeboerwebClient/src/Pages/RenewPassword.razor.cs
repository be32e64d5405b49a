/*
 * Blazor page for setting a new password, reached either with a reset token in the URL or by a
 * user who is already signed in. Initialization logs in with the token, or loads tenant settings
 * and the current user, and moves any saved post-login redirect URL from its cookie into a field.
 * The string field LoginForm picks which of three views BuildRenderTree draws: the two-field
 * password form, a waiting message, or a failed-link message with a retry button. Submitting
 * checks the pattern and that both entries match, then calls the password update. It then logs off
 * and back in with the new password before navigating to the redirect URL or the root. Status and
 * errors appear as toasts whose text comes from the current language table.
 */
using Beboerweb.Client.Custom_Components.Language;
using Beboerweb.Client.Services;
using Beboerweb.Client.StringFormatting;
using Beboerweb.Shared.Models.NemLeje;
using static Beboerweb.Shared.Translations.Languages;
using MatBlazor;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using System;
using System.Collections;
using System.Linq;
using System.Linq.Expressions;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace Beboerweb.Client.Pages
{
    /// <summary>
    /// The page answers both with and without a trailing token segment. Blazor binds that segment
    /// to the token parameter, so on the bare route it stays null and OnInitializedAsync takes the
    /// signed-in branch.
    /// </summary>
    [Route("/RenewPassword")]
    [Route("/RenewPassword/{token}")]
    public class RenewPassword : LanguageSettingsComponent
    {
        /// <summary>
        /// Reset token from the URL; OnInitializedAsync passes it to LoginAsync with "tokenLogin"
        /// in place of a user name.
        /// </summary>
        [Parameter]
        public string token { get; set; }

        /// <summary>
        /// Handler of the retry button in the failed-link view. It ends the session from the token
        /// attempt and sends the user to /Login, but only after the log-off call has completed.
        /// </summary>
        private async void LogoutAndNavigateToFrontPage()
        {
            await tenantClient.LogOffUser();
            navigationManager.NavigateTo("/Login", false);
        }

        /// <summary>
        /// User returned by the token login or by GetCurrentEGUserAsync. updatePassword proceeds
        /// only when this is non-null and IsLoggedIn, and its InternetNo becomes the user name for
        /// the login after the change.
        /// </summary>
        private EgUserContainer egusercontainer;
        private string repeatNewPassword;
        private string newPassword;
        /// <summary>
        /// Selects the view drawn by BuildRenderTree: "forgotpassword" shows the form,
        /// "waitforlogin" the waiting message and "tokenloginfail" the expired-link text. Any other
        /// value draws none of them.
        /// </summary>
        string LoginForm = "forgotpassword";
        /// <summary>
        /// Selected language code, bound two-way to the language dropdown; GetChosenLanguage maps
        /// it to a Language value.
        /// </summary>
        private string langauge = "da-dk";
        /// <summary>
        /// The lookaheads demand at least one lowercase letter, one uppercase letter, one digit and
        /// one of !@#$%^&amp;*()_+. The body needs eight or more characters, none of them '-' or
        /// '+'. For example "Abcdef1!" matches, "abcdef1!" fails for lack of an uppercase letter,
        /// and "Abcdef1+" fails because the body excludes '+'.
        /// </summary>
        private Regex passwordregex = new Regex(@"^(?=.*[a-z])(?=.*[A-Z])(?=.*\d)(?=.*[!@#$%^&*()_+])[^\-+]{8,}$");
        /// <summary>
        /// Both flags are overwritten from tenant settings only on the route without a token;
        /// showLanguageSelector decides whether the dropdown is rendered.
        /// </summary>
        public bool showLanguageSelector = true;
        public bool hidePasswordLogin = false;
        public bool passwordNoMatch = false;
        /// <summary>
        /// Set by checkPassword from the regex result and shown as a message below the repeat
        /// field. While it is true, updatePassword skips the match check.
        /// </summary>
        public bool passwordRequirementFail = false;
        /// <summary>
        /// Becomes true once both entries are present, pass the pattern and are equal. It gates the
        /// call to the tenant client's updatePassword and feeds the submit button's Disabled
        /// attribute.
        /// </summary>
        public bool canUpdatePassword = false;

        [Inject] private IMatToaster Toaster { get; set; }

        [Inject] private IJSRuntime JSRuntime { get; set; }

        [Inject] private ITenantSettingsClient settingsClient { get; set; }

        [Inject] private IEncryptionClient encryptionClient { get; set; }

        [Inject] private FormClient formClient { get; set; }
        [Inject] private CaseClient caseClient { get; set; }
        [Inject] private NavigationManager navigationManager { get; set; }
        [Inject] private HttpClient httpClient { get; set; }
        [Inject] private IJSRuntime jsRuntime { get; set; }

        [Inject] Blazored.SessionStorage.ISessionStorageService sessionStorage { get; set; }

        [Inject] private TenantClient tenantClient { get; set; }

        [Inject] private AppDataService AppData { get; set; }
        SendEGLoginResult r;
        /// <summary>
        /// Fallback target for the navigation after the change in updatePassword; stays null on the
        /// route without a token or when no redirect cookie was present.
        /// </summary>
        private string redirectUrlAfterChange;
        
        /// <summary>
        /// retrieves a 'forgot password' token from the url and passes this along to the login params to receive are login, so the user can type in a new password.
        /// 
        /// </summary>
        /// <returns></returns>
        protected override async Task OnInitializedAsync()
        {
            Hashtable settings = await this.settingsClient.GetSettings();
          
            if (!string.IsNullOrEmpty(token))
            {
                
                LoginForm = "forgotpassword";
                // The token stands in as the password, with "tokenLogin" as the user name. The
                // result decides between the password form and the failed-link view.
                egusercontainer = await tenantClient.LoginAsync("tokenLogin", token, false);

                if (egusercontainer.IsLoggedIn)
                {
                    
                    await SetInsightsUserContextAsync(egusercontainer);

                    var redirectUrl = await CookieService.GetRedirectOnLoginUrlFromCookieAsync(jsRuntime);
                    if (redirectUrl != null)
                    {
                        // Kept for the redirect after the password change, as the cookie is cleared here.
                        redirectUrlAfterChange = redirectUrl;
                        await CookieService.ClearRedirectOnLoginCookieAsync(jsRuntime);
                    }

                }
                else
                {
                    // A failed token login, such as an expired link, switches to the view with the
                    // retry button.
                    LoginForm = "tokenloginfail";
                }
            }
            else
            {
                // Fetch settings
                Hashtable s = await this.settingsClient.GetSettings().ConfigureAwait(false);

                // Set client settings

                this.hidePasswordLogin = Convert.ToBoolean(s["hidePasswordLogin"].ToString());
                this.showLanguageSelector = Convert.ToBoolean(s["showLanguageSelector"].ToString());
                // LoginForm keeps its initial "forgotpassword", so the form is shown. If this user
                // is not logged in, updatePassword does nothing beyond re-rendering.
                this.egusercontainer = await this.tenantClient.GetCurrentEGUserAsync(false);
            }

            // Re-renders once the awaited calls have filled in the user and view state.
            StateHasChanged();

        }

        /// <summary>
        /// Validates only a non-blank newPassword; blank input leaves passwordRequirementFail as it
        /// was. It runs when focus leaves the first field and again on submit.
        /// </summary>
        private void checkPassword()
        {
            if (!String.IsNullOrWhiteSpace(newPassword))
            {
                passwordRequirementFail = false;

                if (!passwordregex.IsMatch(newPassword))
                {
                    passwordRequirementFail = true;
                    return;
                }
                else
                {
                    passwordRequirementFail = false;
                }
            }

        }

        /// <summary>
        /// Submit handler. It validates and compares the two entries, then updates the password. It
        /// logs off and logs in again with the new password so the session belongs to the changed
        /// account, and finally navigates. Every path re-renders at the end.
        /// </summary>
        private async void updatePassword(MouseEventArgs e)
        {


            if (egusercontainer != null)
            {
                if (egusercontainer.IsLoggedIn)
                {
                    if (!String.IsNullOrWhiteSpace(newPassword))
                    {
                        checkPassword();
                    }

                    // A blank repeat field or a failed pattern leaves canUpdatePassword unchanged,
                    // so neither an update nor a toast follows.
                    if (!String.IsNullOrWhiteSpace(repeatNewPassword) && !passwordRequirementFail)
                    {
                        if (newPassword == repeatNewPassword && !passwordRequirementFail)
                        {
                            canUpdatePassword = true;
                        }
                        else
                        {
                            // Mismatch example: "Abcdef1!" against "Abcdef1?" arrives here and
                            // shows the translated mismatch toast.
                            passwordNoMatch = true;
                            canUpdatePassword = false;
                            ShowToast(CurrentLanguageHashtable["PASSWORDNOTMACTH"].ToString(), "", MatToastType.Danger);
                        }
                    }
                }
            }

            if (canUpdatePassword)
            {
                // Shows the waiting message. The EventCallback re-renders when this async void
                // handler first yields at the update call.
                LoginForm = "waitforlogin";

                if(await tenantClient.updatePassword(newPassword))
                {
                    ShowToast(CurrentLanguageHashtable["UPDATEPASSWORDSUCCESS"].ToString(), "", MatToastType.Success);
                    await tenantClient.LogOffUser();
                    // The arguments are evaluated before the assignment, so InternetNo comes from
                    // the container in use before the log-off.
                    this.egusercontainer = await this.tenantClient.LoginAsync(egusercontainer.InternetNo, newPassword, false);

                    StateHasChanged();
                    if (egusercontainer.IsLoggedIn)
                    {
                        await SetInsightsUserContextAsync(egusercontainer);
                        // The cookie is checked first. On the token route it was already cleared
                        // during initialization, so the saved redirectUrlAfterChange is used
                        // instead.
                        var redirectUrl = await CookieService.GetRedirectOnLoginUrlFromCookieAsync(jsRuntime) ?? redirectUrlAfterChange;
                        if (redirectUrl != null)
                        {
                            //clear the redirect url cookie
                            await CookieService.ClearRedirectOnLoginCookieAsync(jsRuntime);

                            navigationManager.NavigateTo(redirectUrl, false);
                        }
                        else
                        {
                            navigationManager.NavigateTo("/", false);
                        }

                    }
                    else
                    {
                        // If the new login fails, the user still leaves the page for the root.
                        navigationManager.NavigateTo("/", false);
                    }
                }
                else
                {
                    // A failed update also navigates to the root, so the form is not offered again
                    // on this page.
                    ShowToast(CurrentLanguageHashtable["UPDATEPASSWORDFAILED"].ToString(), "", MatToastType.Danger);
                    navigationManager.NavigateTo("/", false);
                }

                
            }


            StateHasChanged();
        }

        /// <summary>
        /// Writes the shared toaster configuration before each toast, so duration, interaction and
        /// class are set for this call. dur is in milliseconds. With _className "warn" the class
        /// becomes "custom-mattoaster warn"; with null or empty it is just "custom-mattoaster".
        /// </summary>
        public void ShowToast(string message, string _className, MatToastType type, int dur = 5000, bool force = false)
        {
            Toaster.Configuration.VisibleStateDuration = dur; //ms visible
            Toaster.Configuration.RequireInteraction = force; //force toast to close by button
            Toaster.Configuration.Class = !string.IsNullOrEmpty(_className) ? "custom-mattoaster " + _className : "custom-mattoaster"; //css
            Toaster.Add(message, type);
        }



        /// <summary>
        /// Attached to the click of each language option. It maps the current selection to a
        /// Language and applies it through the base class, together with session storage and the
        /// HTTP client.
        /// </summary>
        private async void UpdateTranslationLanguage()
        {
            var language = GetChosenLanguage();
            await SetLanguageAsync(language, sessionStorage, httpClient);
        }

        /// <summary>
        /// Unknown codes fall back to Danish; for example "fr-fr" gives Language.DA.
        /// </summary>
        private Language GetChosenLanguage()
        {
            return langauge switch
            {
                "da-dk" => Language.DA,
                "en-us" => Language.EN,
                "gl-kl" => Language.GR,
                _ => Language.DA
            };
        }

        /// <summary>
        /// Runs the page's JavaScript setup "inputforms" once, after the first render, when the
        /// input elements exist in the DOM.
        /// </summary>
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
                await JSRuntime.InvokeVoidAsync("inputforms");
            }
        }

        /// <summary>
        /// Passes a string built from the user to the Application Insights authenticated user
        /// context through JS interop.
        /// </summary>
        private async Task SetInsightsUserContextAsync(EgUserContainer user)
        {
            // Protection against breaking if event doesn't exist
            try
            {
                var userContextStr = UserStringFormatter.GetAuthenticatedContextStr(user);
                await jsRuntime.InvokeVoidAsync("appInsights.setAuthenticatedUserContext", userContextStr);
            }
            catch
            {
            }

        }

        /// <summary>
        /// Hand-written render tree. Each sequence number is a fixed constant tied to its place in
        /// code, and Blazor's diffing relies on that, so new elements need fresh numbers. Elements
        /// close in reverse order of opening; the trailing CloseElement calls close the form, its
        /// grid cells, main and the outer mp--login div.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "mp--login");

            // Language selector
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "mat-layout-grid mat-layout-grid-align-right h10");
            builder.AddAttribute(4, "style", "max-width: 250px;");
            // When the selector is hidden, the right-aligned container div is still emitted, only
            // empty.
            if (showLanguageSelector)
            {
                builder.OpenElement(5, "div");
                builder.AddAttribute(6, "class", "mat-layout-grid-inner");
                builder.OpenElement(7, "div");
                builder.AddAttribute(8, "class", "mat-layout-grid-cell");
                builder.OpenComponent<MatSelect<string>>(9);
                builder.AddAttribute(10, "Label", "Vælg sprog");
                builder.AddAttribute(11, "Class", "transparent-select dark-background");
                builder.AddAttribute(12, "Value", langauge);
                // ValueChanged and ValueExpression together give MatSelect two-way binding on
                // langauge.
                builder.AddAttribute(13, "ValueChanged", EventCallback.Factory.Create<string>(this, value => langauge = value));
                builder.AddAttribute(14, "ValueExpression", (Expression<Func<string>>)(() => langauge));
                builder.AddAttribute(15, "ChildContent", (RenderFragment)(options =>
                {
                    options.OpenComponent<MatOptionString>(16);
                    options.AddAttribute(17, "Class", "language-option");
                    options.AddAttribute(18, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, UpdateTranslationLanguage));
                    options.AddAttribute(19, "Value", "da-dk");
                    options.AddAttribute(20, "ChildContent", (RenderFragment)(option =>
                        option.AddMarkupContent(21, "<img src=\"./images/flags/denmark.svg\" alt>\r\n Dansk")));
                    options.CloseComponent();

                    options.OpenComponent<MatOptionString>(22);
                    options.AddAttribute(23, "Class", "language-option");
                    options.AddAttribute(24, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, UpdateTranslationLanguage));
                    options.AddAttribute(25, "Value", "en-us");
                    options.AddAttribute(26, "ChildContent", (RenderFragment)(option =>
                        option.AddMarkupContent(27, "<img src=\"./images/flags/uk.svg\" alt>English")));
                    options.CloseComponent();

                    options.OpenComponent<MatOptionString>(28);
                    options.AddAttribute(29, "Class", "language-option");
                    options.AddAttribute(30, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, UpdateTranslationLanguage));
                    options.AddAttribute(31, "Value", "gl-kl");
                    options.AddAttribute(32, "ChildContent", (RenderFragment)(option =>
                        option.AddMarkupContent(33, "<img src=\"./images/flags/greenland.svg\" alt>Kalaallisut")));
                    options.CloseComponent();
                }));
                builder.CloseComponent();
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();

            builder.OpenElement(34, "main");
            builder.AddAttribute(35, "class", "loginpage");
            builder.OpenElement(36, "div");
            builder.AddAttribute(37, "class", true);
            builder.OpenElement(38, "div");
            builder.AddAttribute(39, "class", "mat-layout-grid component login-component");
            builder.OpenElement(40, "div");
            builder.AddAttribute(41, "class", "mat-layout-grid-inner h70");
            builder.AddMarkupContent(42, "<div class=\"mat-layout-grid-cell mat-layout-grid-cell-span-3\"></div>");
            builder.OpenElement(43, "div");
            builder.AddAttribute(44, "class", "mat-layout-grid-cell mat-layout-grid-cell-span-6 mat-layout-grid-cell-align-middle");
            builder.AddMarkupContent(45, "<div class=\"logo\">\r\n<figure>\r\n<img src=\"/cdn/images/logos/logo.svg\" alt>\r\n</figure>\r\n</div>");

            builder.OpenElement(46, "form");
            // The inline handler stops the browser from submitting the form, so pressing Enter
            // does not reload the page. Submission happens only through the button's onclick.
            builder.AddAttribute(47, "onsubmit", "return false");

            // Only one of the three blocks below is drawn, matching the current LoginForm value.
            if (LoginForm == "forgotpassword")
            {
                builder.OpenElement(48, "p");
                builder.AddAttribute(49, "class", "intro-text");
                builder.AddContent(50, CurrentLanguageHashtable["WRITE_NEW_PASSWORD"]);
                builder.CloseElement();
                builder.OpenElement(51, "p");
                builder.AddAttribute(52, "class", "intro-text");
                builder.AddContent(53, CurrentLanguageHashtable["PASSWORDREQUIREMENT"]);
                builder.CloseElement();

                // New password
                builder.OpenElement(54, "fieldset");
                builder.AddAttribute(55, "class", "loginpage__fieldset animate__animated");
                builder.AddAttribute(56, "id", "input-renewpassword");
                builder.OpenElement(57, "div");
                builder.AddAttribute(58, "id", "input-login-password");
                builder.AddAttribute(59, "class", "input-container");
                builder.OpenComponent<MatStringField>(60);
                builder.AddAttribute(61, "Class", "input-outlined-text-white input-outlined-white");
                builder.AddAttribute(62, "Required", true);
                builder.AddAttribute(63, "Label", CurrentLanguageHashtable["ENTERNEWPASSWORD"].ToString());
                builder.AddAttribute(64, "Type", "password");
                builder.AddAttribute(65, "Icon", "info");
                // Checking on focus-out shows the requirement message before the user submits.
                builder.AddAttribute(66, "OnFocusOut", EventCallback.Factory.Create<FocusEventArgs>(this, checkPassword));
                builder.AddAttribute(67, "pattern", passwordregex);
                builder.AddAttribute(68, "IconTrailing", true);
                builder.AddAttribute(69, "Outlined", true);
                builder.AddAttribute(70, "Value", newPassword);
                builder.AddAttribute(71, "ValueChanged", EventCallback.Factory.Create<string>(this, value => newPassword = value));
                builder.AddAttribute(72, "ValueExpression", (Expression<Func<string>>)(() => newPassword));
                builder.CloseComponent();
                builder.CloseElement();
                builder.OpenComponent<MatTooltip>(73);
                builder.AddAttribute(74, "Tooltip", CurrentLanguageHashtable["PASSWORDREQUIREMENT"].ToString());
                // The tooltip targets the fieldset id set above, so it belongs to the whole
                // new-password block.
                builder.AddAttribute(75, "TargetId", "input-renewpassword");
                builder.CloseComponent();
                builder.CloseElement();

                // Repeat new password
                builder.OpenElement(76, "fieldset");
                builder.AddAttribute(77, "class", "loginpage__fieldset animate__animated");
                builder.AddAttribute(78, "id", "input-loginnormal");
                builder.OpenElement(79, "div");
                builder.AddAttribute(80, "id", "input-login-repeatpassword");
                builder.AddAttribute(81, "class", "input-container");
                builder.OpenComponent<MatStringField>(82);
                builder.AddAttribute(83, "Class", "input-outlined-text-white input-outlined-white");
                builder.AddAttribute(84, "Required", true);
                builder.AddAttribute(85, "Label", CurrentLanguageHashtable["REPEATNEWPASSWORD"].ToString());
                builder.AddAttribute(86, "Type", "password");
                builder.AddAttribute(87, "Icon", "info");
                builder.AddAttribute(88, "IconTrailing", true);
                builder.AddAttribute(89, "Outlined", true);
                builder.AddAttribute(90, "Value", repeatNewPassword);
                builder.AddAttribute(91, "ValueChanged", EventCallback.Factory.Create<string>(this, value => repeatNewPassword = value));
                builder.AddAttribute(92, "ValueExpression", (Expression<Func<string>>)(() => repeatNewPassword));
                builder.CloseComponent();
                builder.CloseElement();
                // Rendered under the repeat field while the latest check of newPassword failed the
                // pattern.
                if (passwordRequirementFail)
                {
                    builder.OpenElement(93, "p");
                    builder.AddContent(94, CurrentLanguageHashtable["PASSWORDREQUIREMENTFAIL"].ToString());
                    builder.CloseElement();
                }
                builder.CloseElement();

                // Submit
                builder.OpenElement(95, "fieldset");
                builder.AddAttribute(96, "class", true);
                builder.OpenComponent<MatButton>(97);
                builder.AddAttribute(98, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, updatePassword));
                // Disabled follows canUpdatePassword, which becomes true only after a passing
                // check in updatePassword.
                builder.AddAttribute(99, "Disabled", canUpdatePassword);
                builder.AddAttribute(100, "Raised", true);
                builder.AddAttribute(101, "ChildContent", (RenderFragment)(content =>
                    content.AddContent(102, CurrentLanguageHashtable["CREATENEWPASSWORD"].ToString())));
                builder.CloseComponent();
                builder.CloseElement();
            }

            // Shown from the start of the update call until navigation.
            if (LoginForm == "waitforlogin")
            {
                builder.OpenElement(103, "p");
                builder.AddAttribute(104, "class", "intro-text");
                builder.AddContent(105, CurrentLanguageHashtable["WAIT_WHILE_UPDATING_PASSWORD"].ToString());
                builder.CloseElement();
            }

            if (LoginForm == "tokenloginfail")
            {
                builder.OpenElement(106, "p");
                builder.AddAttribute(107, "class", "intro-text");
                builder.AddContent(108, CurrentLanguageHashtable["WHOOPS"].ToString());
                builder.CloseElement();
                builder.OpenElement(109, "p");
                builder.AddContent(110, CurrentLanguageHashtable["RENEWPASSWORDLINK_FAIL"].ToString());
                builder.CloseElement();
                builder.OpenElement(111, "p");
                builder.AddContent(112, CurrentLanguageHashtable["LINK_TIMEOUT"].ToString());
                builder.CloseElement();
                builder.OpenElement(113, "div");
                builder.AddAttribute(114, "class", "mat-layout-grid");
                builder.OpenElement(115, "div");
                builder.AddAttribute(116, "class", "mat-layout-grid-inner");
                builder.OpenElement(117, "div");
                builder.AddAttribute(118, "class", "mat-layout-grid-cell mat-layout-grid-cell-span-12");
                builder.OpenComponent<MatButton>(119);
                builder.AddAttribute(120, "Outlined", true);
                // The lambda discards the mouse event args and starts the log-off and redirect to
                // /Login.
                builder.AddAttribute(121, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => LogoutAndNavigateToFrontPage()));
                builder.AddAttribute(122, "Class", "border-button");
                builder.AddAttribute(123, "Label", CurrentLanguageHashtable["TRYAGAIN"].ToString());
                builder.CloseComponent();
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }

            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(124, "<div class=\"mat-layout-grid-cell mat-layout-grid-cell-span-3\"></div>");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
