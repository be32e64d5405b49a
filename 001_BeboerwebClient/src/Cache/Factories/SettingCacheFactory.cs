/*
 * Declares the setting-cache factory contract and its implementation, which works like the
 * category factory. The app mode, read once by the base class, picks SettingCacheForProduction or
 * SettingCacheForBuild. The chosen object is created on the first call and reused after that.
 */
using Beboerweb.Client.Cache.Settings;
using Beboerweb.Client.Services;
using Beboerweb.Client.Services.Settings;
using Blazored.SessionStorage;
using Microsoft.JSInterop;
using System.Threading.Tasks;

namespace Beboerweb.Client.Cache.Factories
{
    public interface ISettingCacheFactory
    {
        Task<ISettingCache> GetInstanceAsync();
    }

    public class SettingCacheFactory : CacheFactory<ISettingCache>, ISettingCacheFactory
    {
        private SettingCacheForProduction prodCache;
        private SettingCacheForBuild buildCache;

        public SettingCacheFactory(ISessionStorageService sessionStorage, TenantClient client, IJSRuntime jsRuntime, ITenantSettingsClient settingsClient, Services.tenants.ICurrentTenantClient currentTenantClient) : base(sessionStorage, client, jsRuntime, settingsClient, currentTenantClient)
        {
        }

        /// <summary>
        /// The production cache receives the shared storage, tenant and interop services. The build
        /// cache takes none.
        /// </summary>
        public override async Task<ISettingCache> GetInstanceAsync()
        {
            bool isProduction = await IsProductionAsync();
            if (isProduction)
            {
                if (prodCache == null)
                {
                    prodCache = new SettingCacheForProduction(sessionStorage, tenantClient, jsRuntime, currentTenantClient);
                }
                return prodCache;
            }
            else
            {
                if (buildCache == null)
                {
                    buildCache = new SettingCacheForBuild();
                }
                return buildCache;
            }
        }
    }
}
