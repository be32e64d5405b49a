using System.Threading.Tasks;
using Blazored.SessionStorage;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using Beboerweb.Client.Services;
using Beboerweb.Client.Shared;

namespace Beboerweb.Client.Pages
{
    [Layout(typeof(EmptyLayout))]
    [Route("/clearuser")]
    public class ClearUser : ComponentBase
    {
        [Inject]
        private ISessionStorageService session { get; set; }

        [Inject]
        private NavigationManager navManager { get; set; }

        [Inject]
        private TenantClient tenantClient { get; set; }

        [Inject]
        private Microsoft.JSInterop.IJSRuntime _runtime { get; set; }

        /// <summary>
        /// Renders nothing, because the page exists only to run the sign-out steps in
        /// OnInitializedAsync and then redirect.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
        }

        protected override async Task OnInitializedAsync()
        {
            // Stores the current clear-cache version under the cleared-cache cookie key with a
            // lifetime argument of 365, before the user is logged off and session storage is
            // wiped.
            await CookieService.SetCookieValueAsync(_runtime, Services.TenantClient.HasClearedCacheCookieKey, Services.TenantClient.CurrentClearCacheVersion, 365);
            await tenantClient.LogOffUser();
            await session.ClearAsync();
            try
            {
                // Any exception from this script call is swallowed, so a missing or failing
                // Application Insights script cannot stop the redirect below.
                await _runtime.InvokeVoidAsync("appInsights.clearAuthenticatedUserContext");
            }
            catch
            {
            }
            
            // Passing false means forceLoad is off, so the router handles the move to the login
            // page without a full browser reload.
            navManager.NavigateTo("/Login", false);
        }        
    }
}
