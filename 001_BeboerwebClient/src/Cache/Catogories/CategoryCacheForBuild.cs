/*
 * ICategoryCache that does nothing, for use outside production. Reads always report nothing cached
 * and writes are dropped, so every lookup misses.
 */
using Beboerweb.Shared.Models.Eltevia;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Beboerweb.Client.Cache.Catogories
{
    public class CategoryCacheForBuild : ICategoryCache
    {
        public Task<int> GetCachedCategoryTitleIdAsync(string title, string itemType)
        {
            // Returns 0, the same value the production cache gives for a missing or expired id.
            return Task.FromResult(0);
        }

        public Task<List<CategoryItem>> GetCategoriesFromCacheAsync(string title)
        {
            return Task.FromResult<List<CategoryItem>>(null);
        }

        public Task SetCatagoryIdCacheAsync(int categoryId, string title, string itemType)
        {
            return Task.CompletedTask;
        }

        public Task SetCategoriesCacheAsync(List<CategoryItem> categories, string title)
        {
            return Task.CompletedTask;
        }
    }
}
