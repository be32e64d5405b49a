/*
 * Contract for reading and saving the function-room type list. The implementation builds the key
 * from customer and user groups, so callers pass no key.
 */
using Beboerweb.Shared.Models.NemLeje;
using System.Collections.Generic;
using System.Threading.Tasks;
using FunctionroomType = Beboerweb.Shared.Models.NemLeje.FunctionroomType;

namespace Beboerweb.Client.Services.FunctionRooms
{
    public interface IFunctionRoomCache
    {
        Task<List<FunctionroomType>> GetCachedFunctionRoomTypesAsync();
        Task SaveFunctionRoomTypesToCacheAsync(List<FunctionroomType> result);
    }
}
