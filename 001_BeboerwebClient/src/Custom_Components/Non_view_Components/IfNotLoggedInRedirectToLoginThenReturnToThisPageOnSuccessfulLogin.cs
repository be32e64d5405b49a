/*
 * Sends the user to /Login when TenantClient reports no current user, or a user without
 * PasswordEnc. Before that, it stores the page's full address in a cookie so the page can be
 * reopened after login.
 */
using Beboerweb.Client.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using System;
using System.Threading.Tasks;

namespace Beboerweb.Client.Custom_Components.Non_view_Components
{
    public class IfNotLoggedInRedirectToLoginThenReturnToThisPageOnSuccessfulLogin : ComponentBase
    {
        [Inject] private IJSRuntime jsRuntime { get; set; }
        [Inject] private NavigationManager navigationManager { get; set; }
        [Inject] private TenantClient tenantClient { get; set; }

        protected override async Task OnInitializedAsync()
        {
            var egusercontainer = await tenantClient.GetCurrentEGUserAsync(false);

            if (egusercontainer == null || egusercontainer.PasswordEnc == null)
            {
                // The cookie is written before navigating because NavigateTo changes
                // navigationManager.Uri.
                await CookieService.SetRedirectOnLoginUrlCookieAsync(this.navigationManager.Uri, this.jsRuntime);
                navigationManager.NavigateTo("/Login", false);
            }
        }
    }
}
