/*
 * Picks the category cache for the current app mode. It returns the production cache when
 * IsProductionAsync is true and the do-nothing build cache otherwise. Each variant is created on
 * first request and the same instance is returned after that, so repeat callers share it.
 */
using Beboerweb.Client.Cache.Catogories;
using Beboerweb.Client.Services;
using Blazored.SessionStorage;
using Microsoft.JSInterop;
using System.Threading.Tasks;

namespace Beboerweb.Client.Cache.Factories
{
    public class CategoryCacheFactory : CacheFactory<ICategoryCache>, ICategoryCacheFactory
    {
        /// <summary>
        /// Created lazily and kept. The mode is read only once, so a given factory only ever sets
        /// one of these two fields.
        /// </summary>
        private CategoryCacheForProduction prodCache;
        private CategoryCacheForBuild buildCache;

        public CategoryCacheFactory(ISessionStorageService sessionStorage, TenantClient client, IJSRuntime jsRuntime, ITenantSettingsClient settingsClient, Services.tenants.ICurrentTenantClient currentTenantClient) : base(sessionStorage, client, jsRuntime, settingsClient, currentTenantClient)
        {
        }

        public override async Task<ICategoryCache> GetInstanceAsync()
        {
            bool isProduction = await IsProductionAsync();
            if (isProduction)
            {
                if (prodCache == null)
                {
                    prodCache = new CategoryCacheForProduction(sessionStorage, tenantClient, jsRuntime, currentTenantClient);
                }
                return prodCache;
            }
            else
            {
                if (buildCache == null)
                {
                    buildCache = new CategoryCacheForBuild();
                }
                return buildCache;
            }
        }
    }
}
