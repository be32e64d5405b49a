/*
 * ISettingCache that does nothing, for non-production mode. Reads return null and saves are
 * dropped, so no settings are ever cached.
 */
using Beboerweb.Shared.Models.Eltevia;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Beboerweb.Client.Cache.Settings
{
    public class SettingCacheForBuild : Services.Settings.ISettingCache
    {
        public Task<List<Setting>> GetSettingsFromCacheAsync()
        {
            return Task.FromResult<List<Setting>>(null);
        }

        public Task SetSettingsCacheAsync(List<Setting> settings)
        {
            return Task.CompletedTask;
        }
    }
}
