/*
 * Looks up category ids and child category lists by title, checking a cache from the injected
 * factory before asking the remote service. A value fetched from the service is written back to
 * the cache only after the request succeeds. When the request throws, the error is logged and a
 * default (0 or an empty list) is returned uncached, so the next call tries the service again.
 */
using Beboerweb.Shared.Models.Eltevia;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Beboerweb.Client.Cache.ContentTypes;
using Beboerweb.Client.Cache.Factories;
using System.Text.Json;
using Beboerweb.Client.Cache.Catogories;

namespace Beboerweb.Client.Services
{
    public class CategoryClient : ElteviaHttpClient
    {
        private readonly ILogger<ItemClient> _logger;
        private readonly ICategoryCacheFactory cacheFactory;
        private readonly string baseAddressExtension = "category";

        public CategoryClient(HttpClient client, ILogger<ItemClient> logger, ICategoryCacheFactory cacheFactory) : base(client)
        {
            _logger = logger;
            this.cacheFactory = cacheFactory;
        }

        public async Task<int> GetCategoryIdByTitleAsync(string title, string itemType)
        {
            // The cache instance is obtained per call from the factory.
            var cache = await cacheFactory.GetInstanceAsync();

            var cachedCategoryId = await cache.GetCachedCategoryTitleIdAsync(title, itemType);

            // Zero is read as a cache miss, so a category whose id really is 0 is fetched from the
            // service on every call.
            if(cachedCategoryId != 0)
            {
                return cachedCategoryId;
            }

            int categoryId = 0;

            try
            {
                categoryId = await GetFromJsonAsync<int>($"getCategoryIdByTitle/{title}/{itemType}");
                // Reached only if the fetch did not throw; a failed fetch leaves the cache
                // untouched and the method returns 0.
                await cache.SetCatagoryIdCacheAsync(categoryId, title, itemType);
            }
            catch (Exception e)
            {
                _logger.LogError(e.Message.ToString());
            }

            return categoryId;
        }

        public async Task<List<CategoryItem>> GetCategoriesByTitle(string title)
        {
            var cache = await cacheFactory.GetInstanceAsync();

            var cachedCategories = await cache.GetCategoriesFromCacheAsync(title);

            // Null means nothing is cached for this title; anything else is returned as is without
            // contacting the service.
            if(cachedCategories != null)
            {
                return cachedCategories;
            }

            List<CategoryItem> categories = new List<CategoryItem>();

            try
            {
                categories = await GetFromJsonAsync<List<CategoryItem>>($"GetCategoriesByParentTitle/{title}");
                // Stored under the parent title so later calls with the same title are served from
                // the cache.
                await cache.SetCategoriesCacheAsync(categories, title);
            }
            catch (Exception e)
            {
                _logger.LogError(e.Message.ToString());
            }

            return categories;
        }

        /// <summary>
        /// Gives the base class "category" as the address extension for this client's relative
        /// paths.
        /// </summary>
        protected override void OnHttpMethodEnter()
        {
            SetBaseAdressExtension(baseAddressExtension);
        }
    }
}
