/*
 * Base class for the client caches. Subclasses use session storage directly. They reach browser
 * local storage through the JS functions SaveToLocalStorage, GetFromLocalStorage and
 * RemoveItemFromLocalStorage. A local-storage value is written as data JSON, then a marker, then
 * the expiry time as JSON. Reads split the value apart and delete and ignore entries whose expiry
 * has passed. Two helpers give the current customer name and the user's groups, which subclasses
 * build into their cache keys.
 */
using Beboerweb.Client.Services.tenants;
using Beboerweb.Client.Services;
using Beboerweb.Shared.Models;
using Beboerweb.Shared.Models.Eltevia;
using Beboerweb.Shared.Models.NemLeje;
using Blazored.SessionStorage;
using Microsoft.JSInterop;
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace Beboerweb.Client.Cache.Abstractions
{
    public abstract class CacheHandler
    {
        protected readonly ISessionStorageService sessionStorage;
        private readonly TenantClient tenantClient;
        private readonly IJSRuntime jsRuntime;
        private readonly ICurrentTenantClient currentTenantClient;

        /// <summary>
        /// Marker between the data JSON and the expiry JSON. Finding it on read is what separates
        /// an expiring entry from a plain one.
        /// </summary>
        private readonly string expirationDatePrefix = "_timelimit_";
        public CacheHandler(ISessionStorageService sessionStorage, TenantClient client, IJSRuntime jsRuntime, ICurrentTenantClient currentTenantClient)
        {
            this.sessionStorage = sessionStorage;
            this.tenantClient = client;
            this.jsRuntime = jsRuntime;
            this.currentTenantClient = currentTenantClient;
        }

        /// <summary>
        /// Joins the groups in list order with no separator. For example, ["A","B"] gives "AB", so
        /// the same groups in another order give a different string.
        /// </summary>
        protected async Task<string> GetUserGroupsStrAsync()
        {
            EgUserContainer egUserContainer = await tenantClient.GetCurrentEGUserAsync(false);
            List<string> userGroups = egUserContainer.UserGroups;
            StringBuilder sb = new StringBuilder();
            foreach (string group in userGroups)
            {
                sb.Append(group);
            }
            return sb.ToString();
        }


        /// <summary>
        /// Data 42 is stored as the text 42, then the marker, then the DateTime as a quoted JSON
        /// string. The string that the JS call returns is not used.
        /// </summary>
        protected async Task SaveToLocalStorageWithExpirationDate<T>(string key, T data, DateTime ExpirationDate)
        {
            string json = JsonSerializer.Serialize(data);
            string expirationDateJson = JsonSerializer.Serialize(ExpirationDate);
            string jsonWithExpirationDate = json + expirationDatePrefix + expirationDateJson;
            await jsRuntime.InvokeAsync<string>("SaveToLocalStorage", key, jsonWithExpirationDate);
        }

        protected async Task<string> GetCustomerNameAsync()
        {
            BasicElteviaTenant tenant = await currentTenantClient.GetCurrentTenantAsync();
            return tenant.CustomerName;
        }

        protected async Task<T> GetFromLocalStorage<T>(string key)
        {
            string json = await jsRuntime.InvokeAsync<string>("GetFromLocalStorage", key);
            // A missing or empty entry returns default(T), which is 0 for int and null for lists.
            if (string.IsNullOrEmpty(json))
            {
                return default;
            }
            else if (json.Contains(expirationDatePrefix))
            {
                return await HandleJsonContainsExpirationDatePrefix<T>(json, key);
            }
            // An entry without the marker is read as plain JSON, with no expiry check.
            return JsonSerializer.Deserialize<T>(json);

        }

        private async Task<T> HandleJsonContainsExpirationDatePrefix<T>(string json, string key)
        {
            // Splits on the marker. The last piece is the expiry and the first piece is the data.
            string[] parts = json.Split(expirationDatePrefix);
            string expDateJsonStr = parts[parts.Length - 1];
            DateTime expDate = JsonSerializer.Deserialize<DateTime>(expDateJsonStr);
            // The check uses local time, which matches the DateTime.Now values that subclasses
            // pass on save. An expired entry is removed before default(T) is returned, so later
            // reads see it as missing.
            if (expDate <= DateTime.Now)
            {
                await jsRuntime.InvokeAsync<string>("RemoveItemFromLocalStorage", key);
                return default;
            }
            else
            {
                string jsonStr = parts[0];
                return JsonSerializer.Deserialize<T>(jsonStr);
            }
        }
    }
}
