/*
 * Reads and writes ItemsResult values in browser session storage under a key built from the
 * customer name and the query parameters. Each combination of groups, item type and category gets
 * its own entry. Both methods build the key the same way, so a saved value is found only by a read
 * with the same arguments.
 */
using Blazored.SessionStorage;
using Beboerweb.Shared.Models.Eltevia;
using Microsoft.JSInterop;
using System;
using System.Threading.Tasks;
using Beboerweb.Client.Services.tenants;

namespace Beboerweb.Client.Services.Items
{
    public class ItemCache : Cache.Abstractions.CacheHandler, IItemCache
    {
        public ItemCache(ISessionStorageService sessionStorage, TenantClient client, IJSRuntime jsRuntime, ICurrentTenantClient currentTenantClient) : base(sessionStorage, client, jsRuntime, currentTenantClient)
        {
        }

        public async Task<ItemsResult> GetCachedItemsAsync(string[] externalGroups, string itemType, int? categoryId)
        {
            string cacheKey = await GetCustomerUniqueKeyBasedOnParametersAsync(externalGroups, itemType, categoryId);
            // The entry is returned as stored, with no expiry check.
            ItemsResult cachedValue = await sessionStorage.GetItemAsync<ItemsResult>(cacheKey);
            return cachedValue;
        }

        public async Task SaveItemsToCacheAsync(ItemsResult itemsResult, string[] externalGroups, string itemType, int? categoryId)
        {
            string cacheKey = await GetCustomerUniqueKeyBasedOnParametersAsync(externalGroups, itemType, categoryId);
            await sessionStorage.SetItemAsync(cacheKey, itemsResult);
        }

        /// <summary>
        /// Parts are joined in a fixed order with no separators. For example, customer "cust",
        /// groups ["A","B"], type "flat" and category 7 give "custABflat7". With a null type and
        /// category the same input gives "custAB".
        /// </summary>
        private async Task<string> GetCustomerUniqueKeyBasedOnParametersAsync(string[] externalGroups, string itemType, int? categoryId)
        {
            string externalGroupsStr = "";

            // externalGroups must not be null, or the loop throws; an empty array adds nothing to
            // the key.
            foreach (string group in externalGroups)
            {
                externalGroupsStr += group;
            }

            string key = await GetCustomerNameAsync() + externalGroupsStr;

            if (!String.IsNullOrEmpty(itemType))
            {
                key += itemType;
            }

            if (categoryId != null)
            {
                key += categoryId;
            }

            return key;
        }
    }
}
