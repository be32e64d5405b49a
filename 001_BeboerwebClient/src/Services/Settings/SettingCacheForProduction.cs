/*
 * Keeps the customer's list of Setting values in local storage with an expiry date 30 days ahead.
 * It uses the storage helpers inherited from CacheHandler, and the get and set methods share one
 * key built by GetCustomerUniqueKeyBasedOnType.
 */
using System;
using Beboerweb.Client.Cache.Abstractions;
using Beboerweb.Shared.Models.Eltevia;
using Blazored.SessionStorage;
using Microsoft.JSInterop;
using System.Collections.Generic;
using System.Threading.Tasks;
using Beboerweb.Client.Services.tenants;

namespace Beboerweb.Client.Services.Settings
{
    public class SettingCacheForProduction : CacheHandler, ISettingCache
    {
        /// <summary>
        /// Lifetime in days of a saved settings entry, used only when saving.
        /// </summary>
        private readonly int daysBeforeCacheExpires = 30;

        public SettingCacheForProduction(ISessionStorageService sessionStorage, TenantClient client, IJSRuntime jsRuntime, ICurrentTenantClient currentTenantClient) : base(sessionStorage, client, jsRuntime, currentTenantClient)
        {
        }

        public async Task<List<Setting>> GetSettingsFromCacheAsync()
        {
            string key = GetCustomerUniqueKeyBasedOnType<Setting>();
            List<Setting> settings = await GetFromLocalStorage<List<Setting>>(key);
            return settings;
        }

        public async Task SetSettingsCacheAsync(List<Setting> settings)
        {
            string key = GetCustomerUniqueKeyBasedOnType<Setting>();
            // The expiry is computed from local clock time at the moment of saving, so a save at
            // noon expires at noon thirty days later.
            await SaveToLocalStorageWithExpirationDate(key, settings, DateTime.Now.AddDays(daysBeforeCacheExpires));
        }

        public string GetCustomerUniqueKeyBasedOnType<T>()
        {
            // The key is the string form of what GetCustomerNameAsync returns, followed by the
            // type name. A null result becomes empty through ?., which leaves just "Setting" for T
            // = Setting.
            return GetCustomerNameAsync()?.ToString() + typeof(T).Name;
        }
    }
}
