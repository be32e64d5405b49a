/*
 * Contract for getting the category cache that fits the current app mode.
 */
using Beboerweb.Client.Cache.Catogories;
using Beboerweb.Client.Cache.Settings;
using Beboerweb.Client.Services.Settings;
using System.Threading.Tasks;

namespace Beboerweb.Client.Cache.Factories
{
    public interface ICategoryCacheFactory
    {
        Task<ICategoryCache> GetInstanceAsync();
    }

}
