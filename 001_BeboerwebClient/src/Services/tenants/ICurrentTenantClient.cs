/*
 * Gives the current tenant. CacheHandler uses its CustomerName as the start of cache keys.
 */
using Beboerweb.Shared.Models;
using System.Threading.Tasks;

namespace Beboerweb.Client.Services.tenants
{
    public interface ICurrentTenantClient
    {
        string DisplayableCustomerName { get; }
        Task<BasicElteviaTenant> GetCurrentTenantAsync();
    }
}
