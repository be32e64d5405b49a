/*
 * Caches category ids and category lists for each customer. Ids for the knowledge-base item type
 * go to session storage with no expiry. Ids for other item types, and all category lists, go
 * through the base class's local-storage path with an expiry 30 days after the save. Every key
 * starts with the current customer name, so each read or write first awaits the tenant lookup. An
 * absent or expired local entry reads as 0 or null.
 */
using Beboerweb.Client.Cache.Abstractions;
using Beboerweb.Client.Services;
using Beboerweb.Shared.Models.Eltevia;
using Blazored.SessionStorage;
using Microsoft.JSInterop;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Beboerweb.Client.Cache.Catogories
{
    public class CategoryCacheForProduction : CacheHandler, ICategoryCache
    {

        /// <summary>
        /// Lifetime in days for local-storage entries. It also applies to category lists, which
        /// never use session storage.
        /// </summary>
        private int expirationDateForCacheOtherThanKnowledgeBaseItems = 30;

        public CategoryCacheForProduction(ISessionStorageService sessionStorage, TenantClient client, IJSRuntime jsRuntime, Services.tenants.ICurrentTenantClient currentTenantClient) : base(sessionStorage, client, jsRuntime, currentTenantClient)
        {
        }

        public async Task<int> GetCachedCategoryTitleIdAsync(string title, string itemType)
        {
            if (IsKnowlegdeBase(itemType))
            {
                return await GetKnowledgeBaseCacheAsync(title, itemType);
            }
            string key = await GetCustomerUniqueKeyBasedOnTitleAndItemTypeAsync(title, itemType);
            // Returns 0 when the entry is missing or its expiry has passed.
            return await GetFromLocalStorage<int>(key);
        }

        private async Task<int> GetKnowledgeBaseCacheAsync(string title, string itemType)
        {
            string key = await GetCustomerUniqueKeyBasedOnTitleAndItemTypeAsync(title, itemType);
            return await sessionStorage.GetItemAsync<int>(key);
        }

        private bool IsKnowlegdeBase(string itemType)
        {
            // The match ignores case, so "KnowledgeBase" and "knowledgebase" both go to session
            // storage. A null or empty item type goes to local storage.
            return (!string.IsNullOrEmpty(itemType)) && itemType.ToLower() == "knowledgebase";
        }

        private async Task<string> GetCustomerUniqueKeyBasedOnTitleAndItemTypeAsync(string title, string itemType)
        {
            string customer = await GetCustomerNameAsync();
            // The parts are joined with no separators. Customer N, title "Docs" and type "news"
            // give N + "Docsnews".
            return customer + title + itemType;
        }

        private async Task<string> GetCustomerUniqueKeyBasedOnTitleAndStrAsync(string title, string str)
        {
            string customer = await GetCustomerNameAsync();
            // Same shape as the id key. Callers pass the type name "CategoryItem" as the suffix,
            // so list entries get a different key from id entries for a title.
            return customer + title + str;
        }

        public async Task SetCatagoryIdCacheAsync(int categoryId, string title, string itemType)
        {
            if (IsKnowlegdeBase(itemType))
            {
                await SetKnowledgeBaseCacheAsync(categoryId, title, itemType);
                return;
            };
            string key = await GetCustomerUniqueKeyBasedOnTitleAndItemTypeAsync(title, itemType);
            // The expiry is fixed at save time. Reading the entry later does not extend it.
            await SaveToLocalStorageWithExpirationDate(key, categoryId, DateTime.Now.AddDays(expirationDateForCacheOtherThanKnowledgeBaseItems));
        }

        private async Task SetKnowledgeBaseCacheAsync(int categoryId, string title, string itemType)
        {
            string key = await GetCustomerUniqueKeyBasedOnTitleAndItemTypeAsync(title, itemType);
            await sessionStorage.SetItemAsync(key, categoryId);
        }

        public async Task<List<CategoryItem>> GetCategoriesFromCacheAsync(string title)
        {
            // The get and the set must build the same key, so both use typeof(CategoryItem).Name.
            string key = await GetCustomerUniqueKeyBasedOnTitleAndStrAsync(title, typeof(CategoryItem).Name);
            return await GetFromLocalStorage<List<CategoryItem>>(key);
        }

        public async Task SetCategoriesCacheAsync(List<CategoryItem> categories, string title)
        {
            string key = await GetCustomerUniqueKeyBasedOnTitleAndStrAsync(title, typeof(CategoryItem).Name);
            await SaveToLocalStorageWithExpirationDate(key, categories, DateTime.Now.AddDays(expirationDateForCacheOtherThanKnowledgeBaseItems));
        }
    }
}
