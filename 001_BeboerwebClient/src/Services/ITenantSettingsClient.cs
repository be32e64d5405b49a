/*
 * Supplies tenant settings as a Hashtable. CacheFactory reads its "AppMode" entry.
 */
using System.Collections;
using System.Threading.Tasks;

namespace Beboerweb.Client.Services
{
    public interface ITenantSettingsClient
    {
        public Task<Hashtable> GetSettings();
    }
}
