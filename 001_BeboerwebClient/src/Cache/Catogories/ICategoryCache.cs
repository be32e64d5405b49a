/*
 * Contract for caching category ids by title and item type, and category lists by title.
 * CategoryCacheFactory picks the production or build implementation.
 */
using Beboerweb.Shared.Models.Eltevia;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Beboerweb.Client.Cache.Catogories
{
    public interface ICategoryCache
    {
        public Task<int> GetCachedCategoryTitleIdAsync(string title, string itemType);

        public Task SetCatagoryIdCacheAsync(int categoryId, string title, string itemType);

        public Task<List<CategoryItem>> GetCategoriesFromCacheAsync(string title);

        public Task SetCategoriesCacheAsync(List<CategoryItem> categories, string title);
    }
}
