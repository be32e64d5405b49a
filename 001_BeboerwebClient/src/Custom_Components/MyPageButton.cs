/*
 * Renders a "My Page" entry, either as a menu link or as a bottom-navbar icon button, depending on
 * Type. Nothing is rendered until OnInitializedAsync has checked three things: the tenant
 * settings, the user's board membership or admin group, and an optional allowed-groups list. When
 * every check passes it also sets ShowBoardWebBtn on the cascaded layout view model and asks the
 * layout to re-render. The settings loaded at start-up are kept and read again on click. At that
 * point GoToMyPageAsync logs in again and has JavaScript post the user's credentials to the board
 * site's external-login address.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Beboerweb.Shared.Models.NemLeje;
using MatBlazor;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System.Collections;
using System.Threading.Tasks;
using Beboerweb.Client.Models;
using Beboerweb.Client.Services;
using Microsoft.JSInterop;
using Beboerweb.Client.Custom_Components.Language;

namespace Beboerweb.Client.Custom_Components {
    public class MyPageButton: LanguageSettingsComponent {

        [Inject] 
        private NavigationManager navigationManager { get; set; }
        
        [Inject]
        private IJSRuntime jsRuntime { get; set; }
        
        [Inject]
        private TenantClient tenant { get; set; }

        [Inject]
        private Beboerweb.Client.Services.ITenantSettingsClient settingsClient { get; set; }
        
        [Parameter] public string Type { get; set; }

        [CascadingParameter]
        public MainLayoutViewModel viewModel { get; set; }

        /// <summary>
        /// Starts false, so the render tree stays empty until OnInitializedAsync passes every
        /// check; nothing here sets it back to false.
        /// </summary>
        bool isAllowedMyPage = false;
        /// <summary>
        /// Loaded once in OnInitializedAsync and read again by GoToMyPageAsync to build the target
        /// address.
        /// </summary>
        private Hashtable settings;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (!isAllowedMyPage)
            {
                return;
            }

            // A Type other than "link" or "button" renders nothing even when allowed; the two
            // branches use separate sequence ranges, 0–5 and 10–19.
            if (Type == "link")
            {
                builder.OpenElement(0, "li");
                builder.OpenElement(1, "a");
                builder.AddAttribute(2, "href", "javascript:void(0)");
                builder.AddAttribute(3, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, GoToMyPageAsync));
                builder.AddAttribute(4, "class", "menu-link menu-bar-link");
                builder.AddContent(5, CurrentLanguageHashtable["MY_BOARD"].ToString());
                builder.CloseElement();
                builder.CloseElement();
            }

            if (Type == "button")
            {
                builder.OpenElement(10, "div");
                builder.AddAttribute(11, "class", "bottom-navbar__btn-wrapper");
                builder.OpenComponent<MatIconButton>(12);
                builder.AddAttribute(13, "Class", "bottom-navbar__btn");
                builder.AddAttribute(14, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, GoToMyPageAsync));
                builder.AddAttribute(15, "ChildContent", (RenderFragment)(iconBuilder =>
                {
                    iconBuilder.AddMarkupContent(16, "<span class=\"fas fa-user-friends bottom-navbar__icon\" aria-hidden=\"true\"></span>");
                }));
                builder.CloseComponent();
                builder.OpenElement(17, "span");
                builder.AddAttribute(18, "class", "bottom-navbar__text");
                builder.AddContent(19, CurrentLanguageHashtable["BOARDWEBSSO"].ToString());
                builder.CloseElement();
                builder.CloseElement();
            }
        }

        protected override async Task OnInitializedAsync()
        {
            settings = await settingsClient.GetSettings();

            // Compared as lower-cased text, so "True" and "TRUE" both enable the feature.
            bool CustomerHasBestyrelsesWeb = settings["CustomerHasBestyrelsesWeb"].ToString().ToLower() == "true";
            if (!CustomerHasBestyrelsesWeb) {
                return;
            }

            EgUserContainer user = await tenant.GetCurrentEGUserAsync();

            // Joins the groups with commas and searches for the substring, so any group whose name
            // merely contains "ECRE" counts; null groups become an empty string and give false.
            bool IsMemberOfAdminGroup = string.Join(',', user.UserGroups ?? new List<string>()).Contains("ECRE");

            var eligible = (user.IsDepartmentBoardMember || user.IsCompanyBoardMember ) || IsMemberOfAdminGroup;
            if (!eligible) {
                return;
            }

            // An empty or whitespace value means no group restriction. Entries are not trimmed, so
            // "A, B" yields "A" and " B".
            var inputGroupsCsv = settings["AllowedUserGroupsForBestyrelsesWeb"].ToString();
            if (!string.IsNullOrWhiteSpace(inputGroupsCsv)) {
                var inputGroups = inputGroupsCsv.Split(Convert.ToChar(",")).ToList();

                // A user with no groups skips this restriction entirely and stays eligible.
                if (user.UserGroups != null && user.UserGroups.Any() && inputGroups != null && inputGroups.Any()) {
                    // Example: user groups ["A","B"] against the setting "B,C" share "B", so the
                    // user passes.
                    var intersection = user.UserGroups.Intersect(inputGroups).ToList().Any();
                    if (!intersection) {
                        return;
                    }
                }
            }

            // Tells the layout through the shared view model, then calls its callback so the
            // layout re-renders with the flag.
            viewModel.ShowBoardWebBtn = true;
            viewModel.MainLayoutStateHasChanged();
            // Allow the button to be rendered
            isAllowedMyPage = true;
        }

        private async Task GoToMyPageAsync()
        {
            var user = await tenant.GetCurrentEGUserAsync();
            // Logs in again with the stored encrypted password and an extended token; the returned
            // user supplies the credentials posted below.
            user = await tenant.LoginAsync("relogin", user.PasswordEnc, tokenExtendedTime: true);

            var bwUrl = settings["BestyrelsesWebUrl"].ToString();

            // %2FMyPage%23%2F is the URL-encoded form of /MyPage#/, passed as the return address
            // after external login.
            var url = $"{bwUrl}//MyPage/Account/ExternalLoginRedirect?ReturnUrl=%2FMyPage%23%2F#/";

            // The credentials go in the body of a posted form, not in the address.
            await jsRuntime.InvokeVoidAsync("navigateByPost", url, new Dictionary<string, string> { ["username"] = user.InternetNo, ["password"] = user.PasswordEnc });
        }
    }
}
