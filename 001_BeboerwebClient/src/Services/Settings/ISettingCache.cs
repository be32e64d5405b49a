/*
 * Contract for caching the settings list. SettingCacheFactory picks the production or do-nothing
 * implementation.
 */
using Beboerweb.Shared.Models.Eltevia;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Beboerweb.Client.Services.Settings
{
    public interface ISettingCache
    {
        public Task<List<Setting>> GetSettingsFromCacheAsync();

        public Task SetSettingsCacheAsync(List<Setting> settings);
    }

}
