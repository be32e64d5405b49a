/*
 * Reads and books function rooms through handler endpoints under "/n/DirectProviders", calling the
 * HttpClient directly without the interceptor hooks. Only the room-type list goes through
 * IFunctionRoomCache. Each other call goes to the server every time. No method catches exceptions,
 * so HTTP and JSON failures reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Beboerweb.Shared.Models.NemLeje;
using Blazored.SessionStorage;
using Beboerweb.Client.Services.FunctionRooms;

namespace Beboerweb.Client.Services
{
    public class FunctionroomClient
    {
        private readonly HttpClient _client;
        private readonly IFunctionRoomCache _cache;

        public FunctionroomClient(HttpClient client, ISessionStorageService sessionStorage, IFunctionRoomCache cache)
        {
            _client = client;
            _cache = cache;
        }

         /// <summary>
         /// Checks the cache first, where null means a miss. On a miss it fetches the list and
         /// saves it, so later calls in the same cache scope skip the request.
         /// </summary>
         public async Task<List<FunctionroomType>> GetFunctionRoomTypes()
     {
            var roomTypes = await _cache.GetCachedFunctionRoomTypesAsync();
            if (roomTypes != null)
            {
                return roomTypes;
            }
            var url = "/n/DirectProviders/functionrooms.ashx?action=roomtypes";
            var result = await _client.GetFromJsonAsync<List<FunctionroomType>>(url);
            await _cache.SaveFunctionRoomTypesToCacheAsync(result);

            return result;
     }

        public async Task<FunctionRoomDetailContainer> GetFunctionRoom(string roomid)
        {
            // The roomid is inserted without escaping, so it must already be safe in a URL.
            var url = $"/n/DirectProviders/functionrooms.ashx?action=getsingleroom&roomid={roomid}";
            var response = await _client.GetFromJsonAsync<FunctionRoomDetailContainer>(url);

            return response;
        }

        public async Task<FunctionRoomBookingValidateResponse> ValidateFunctionRoomBooking(string roomid, DateTime date, int noOfdays)
        {
            // The format writes the time part as literal T00:00:00, so any time of day on the date
            // is sent as midnight.
            var url = $"/n/DirectProviders/FunctionRoomBooking.ashx?action=validatebooking&roomid={roomid}&start={date.ToString("yyyy-MM-ddT00:00:00")}&numberofdays={noOfdays}";
            var response = await _client.GetFromJsonAsync<FunctionRoomBookingValidateResponse>(url);

            return response;
        }

        public async Task<FunctionRoomBookingAddResult> AddFunctionRoomBooking(string roomid, DateTime start, DateTime end, string description)
        {
            // Unlike validation, start and end keep their time of day. Only the description is
            // escaped, and a null description is sent empty.
            var url = $"/n/DirectProviders/FunctionRoomBooking.ashx?action=addbooking&roomid={roomid}&start={start.ToString("yyyy-MM-ddTHH:mm:ss")}&end={end.ToString("yyyy-MM-ddTHH:mm:ss")}&description={Uri.EscapeDataString(description ?? string.Empty)}";

            var response = await _client.GetFromJsonAsync<FunctionRoomBookingAddResult>(url);

            return response;
        }

        /// <summary>
        /// Each filter is added only when it has a value. For example, RoomType 3 with the others
        /// null gives "...action=searchfunctionroom&amp;roomtype=3".
        /// </summary>
        public async Task<List<FunctionRoomSearchObject>> GetFunctionRooms(int? RoomType, int? Persons, DateTime? freeonDate)
        {
            var url = "/n/DirectProviders/functionrooms.ashx?action=searchfunctionroom";

            if (RoomType != null) { url = $"{url}&roomtype={RoomType.ToString()}"; }
            if (Persons != null) { url = $"{url}&persons={Persons.ToString()}"; }
            // Only the date part is sent, and the time is dropped.
            if (freeonDate != null) { url = $"{url}&freeondate={freeonDate.Value.ToString("yyyy-MM-dd")}"; }

            var response = await _client.GetFromJsonAsync<List<FunctionRoomSearchObject>>(url);

            return response;

        }
    }
}
