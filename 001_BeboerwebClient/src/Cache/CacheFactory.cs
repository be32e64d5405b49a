/*
 * Base for factories that return either a real cache or a do-nothing cache, depending on the
 * tenant's app mode. Subclasses implement GetInstanceAsync and call IsProductionAsync. That method
 * reads the tenant settings once and reuses the parsed AppMode for the life of the factory
 * instance.
 */
using Beboerweb.Client.Models;
using Beboerweb.Client.Services;
using Blazored.SessionStorage;
using Microsoft.JSInterop;
using System.Collections;
using System.Threading.Tasks;

namespace Beboerweb.Client.Cache
{
    public abstract class CacheFactory<T>
    {
        protected readonly ISessionStorageService sessionStorage;
        protected readonly TenantClient tenantClient;
        protected readonly IJSRuntime jsRuntime;
        protected readonly Services.tenants.ICurrentTenantClient currentTenantClient;
        private readonly ITenantSettingsClient settingsClient;

        private AppMode appMode;
        /// <summary>
        /// Set after the first settings read, so later calls skip the settings client and return
        /// the stored mode.
        /// </summary>
        private bool didGetMode = false;

        public CacheFactory(ISessionStorageService sessionStorage, TenantClient client, IJSRuntime jsRuntime, ITenantSettingsClient settingsClient, Services.tenants.ICurrentTenantClient currentTenantClient)
        {
            this.sessionStorage = sessionStorage;
            this.tenantClient = client;
            this.jsRuntime = jsRuntime;
            this.settingsClient = settingsClient;
            this.currentTenantClient = currentTenantClient;
        }

        public abstract Task<T> GetInstanceAsync();

        protected async Task<bool> IsProductionAsync()
        {
            if (!didGetMode)
            {
                appMode = await GetCurrentAppModeAsync();
                didGetMode = true;
            }
            return appMode.isProduction;
        }

        private async Task<AppMode> GetCurrentAppModeAsync()
        {
            Hashtable settings = await settingsClient.GetSettings();
            // Reads the "AppMode" entry as text. If the key is absent, the Hashtable gives null
            // and ToString throws.
            return new AppMode(settings["AppMode"].ToString());
        }

    }
}
