/*
 * Caches content-type lists for each customer and list name in session storage, with no expiry.
 * The key is the current customer name followed directly by the list name. The read and the save
 * build it the same way, which is what lets a read find an earlier save.
 */
using Beboerweb.Client.Cache.Abstractions;
using Beboerweb.Client.Services;
using Beboerweb.Shared.Models.Eltevia;
using Blazored.SessionStorage;
using Microsoft.JSInterop;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Beboerweb.Client.Cache.ContentTypes
{
    public class ContentTypeCache : CacheHandler, IContentTypeCache
    {
        public ContentTypeCache(ISessionStorageService sessionStorage, TenantClient client, IJSRuntime jsRuntime, Services.tenants.ICurrentTenantClient currentTenantClient) : base(sessionStorage, client, jsRuntime, currentTenantClient)
        {
        }

        public async Task<List<ContentType>> GetContentTypesFromCacheAsync(string list)
        {
            string key = await GetCustomerUniqueKeyBasedOnTitleAsync(list);
            return await sessionStorage.GetItemAsync<List<ContentType>>(key);
        }
        private async Task<string> GetCustomerUniqueKeyBasedOnTitleAsync(string list)
        {
            string customer = await GetCustomerNameAsync();
            // For customer N and list "Pages", the key is N + "Pages".
            return customer + list;
        }

        public async Task SaveContentTypesToCacheAsync(List<ContentType> contentTypes, string list)
        {
            string key = await GetCustomerUniqueKeyBasedOnTitleAsync(list);
            await sessionStorage.SetItemAsync(key, contentTypes);
        }
    }
}
