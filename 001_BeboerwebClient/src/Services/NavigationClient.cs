/*
 * Fetches menu navigation from the middleware. Each request sets the "navigation" base-address
 * extension, and the base class adds the "api/" prefix. Results are cached in session storage,
 * keyed by navigation type and the joined external groups. A one-slot semaphore runs the calls one
 * at a time, so calls made at the same moment wait, and later ones can find the entry the first
 * call stored.
 */
using Beboerweb.Shared.Models.Eltevia;
using Beboerweb.Shared.RequestModels.Eltevia;
using Blazored.SessionStorage;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading;
using System.Threading.Tasks;

namespace Beboerweb.Client.Services
{
    public class NavigationClient : ElteviaHttpClient
    {
        private readonly ILogger<NavigationClient> _logger;
        private readonly ISessionStorageService _sessionStorage;
        private string baseAdressExtension = "navigation";

        /// <summary>
        /// With one permit, only one fetch per client instance runs at a time.
        /// </summary>
        private SemaphoreSlim semaphore = new SemaphoreSlim(1, 1);
        public NavigationClient(HttpClient client, ILogger<NavigationClient> logger, ISessionStorageService sessionStorage)
            : base(client)
        {
            _logger = logger;
            _sessionStorage = sessionStorage;
        }

        public async Task<List<MenuNavigationItem>> GetNavigationAsync(string[] externalGroups, string navigationType)
        {
            await semaphore.WaitAsync();
            try
            {
                return await GetNavigationAsyncInternal(externalGroups, navigationType);
            }
            finally
            {
                // Released in finally, so a throwing fetch does not leave later callers waiting
                // forever.
                semaphore.Release();
            }
        }
        private async Task<List<MenuNavigationItem>> GetNavigationAsyncInternal(string[] externalGroups, string navigationType)
        {


            // For example, type "main" with groups ["a","b"] gives "menuNavigationItemsmainab",
            // which is the same key that ["ab"] gives. Null groups throw here, before the try.
            var cacheKey = $"menuNavigationItems{navigationType}{string.Concat(externalGroups)}";
            var cachedMenuNavigationItems = await _sessionStorage.GetItemAsync<List<MenuNavigationItem>>(cacheKey);
            if (cachedMenuNavigationItems != null)
            {
                return cachedMenuNavigationItems;
            }

            List<MenuNavigationItem> menuNavigationItems = new List<MenuNavigationItem>();

            var requestModel = new GetNavigationRequestModel
            {
                ExternalGroups = externalGroups,
                Channel = "Beboerweb",
                NavigationType = navigationType
            };

            try
            {
                //sende http post og process resultat
                var response = await PostAsJsonAsync<GetNavigationRequestModel>("getnavigation", requestModel);
                menuNavigationItems = await response.Content.ReadFromJsonAsync<List<MenuNavigationItem>>();

                // Caches only after the post and parsing succeed. A failure returns an empty list
                // that is not cached.
                await _sessionStorage.SetItemAsync(cacheKey, menuNavigationItems);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex.Message.ToString());
            }
            return menuNavigationItems;
        }

        //IMPLEMENT SEPARATE ON ENTER HOOKS HERE
        protected override void OnHttpMethodEnter()
        {
            SetBaseAdressExtension(baseAdressExtension);
        }
    }
}
