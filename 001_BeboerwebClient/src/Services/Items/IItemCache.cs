/*
 * Contract for caching item results by external groups, item type and an optional category id.
 */
using Beboerweb.Shared.Models.Eltevia;
using System.Threading.Tasks;

namespace Beboerweb.Client.Services.Items
{
    public interface IItemCache
    {
        Task<ItemsResult> GetCachedItemsAsync(string[] externalGroups, string itemType, int? categoryId);
        Task SaveItemsToCacheAsync(ItemsResult itemsResult, string[] externalGroups, string itemType, int? categoryId);
    }
}
