/*
 * Caches the function-room type list in session storage. The key is made of the customer name, the
 * user's joined groups and the type name, so users with different groups get separate entries.
 * Building the key fetches the current user and the current tenant on every read and save.
 */
using Beboerweb.Client.Cache.Abstractions;
using Beboerweb.Client.Services;
using Beboerweb.Shared.Models.NemLeje;
using Blazored.SessionStorage;
using Microsoft.JSInterop;
using System.Collections.Generic;
using System.Threading.Tasks;
using FunctionroomType = Beboerweb.Shared.Models.NemLeje.FunctionroomType;

namespace Beboerweb.Client.Services.FunctionRooms
{
    public class FunctionRoomCache : CacheHandler, IFunctionRoomCache
    {
        public FunctionRoomCache(ISessionStorageService sessionStorage, TenantClient client, IJSRuntime jsRuntime, tenants.ICurrentTenantClient currentTenantClient) : base(sessionStorage, client, jsRuntime, currentTenantClient)
        {
        }

        public async Task<List<FunctionroomType>> GetCachedFunctionRoomTypesAsync()
        {
            string key = await GetCustomerAndUserGroupUniqueKeyBasedOnTypeAsync<FunctionroomType>();
            return await sessionStorage.GetItemAsync<List<FunctionroomType>>(key);
        }


        public async Task SaveFunctionRoomTypesToCacheAsync(List<FunctionroomType> functionRoomTypes)
        {
            string key = await GetCustomerAndUserGroupUniqueKeyBasedOnTypeAsync<FunctionroomType>();
            await sessionStorage.SetItemAsync(key, functionRoomTypes);
        }

        private async Task<string> GetCustomerAndUserGroupUniqueKeyBasedOnTypeAsync<T>()
        {
            string userGroups = await GetUserGroupsStrAsync();
            string customer = await GetCustomerNameAsync();
            // For customer N and groups ["A","B"], the key is N + "ABFunctionroomType".
            return customer + userGroups + typeof(T).Name;
        }
    }
}
