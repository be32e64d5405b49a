/*
 * Loads middleware items for the given external groups. Before every request, OnHttpMethodEnter
 * sets the "items" base-address extension, and the ElteviaHttpClient base puts "api/" in front of
 * the relative URI. Item lists are read through IItemCache, keyed on groups, item type and
 * category, while single items always go to the server. Failures are logged and give empty result
 * objects instead of exceptions.
 */
using Beboerweb.Shared.Models.Eltevia;
using Beboerweb.Shared.RequestModels.Eltevia;
using Microsoft.Extensions.Logging;
using System;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Beboerweb.Client.Services.Items;

namespace Beboerweb.Client.Services
{
    public class ItemClient : ElteviaHttpClient
    {
        private readonly ILogger<ItemClient> _logger;
        private readonly IItemCache _cache;

        //HTTP EXTENSION OVERRIDES
        private readonly string baseAddressExtension = "items";

        public ItemClient(HttpClient client, ILogger<ItemClient> logger, IItemCache cache)
            : base(client)
        {
            _logger = logger;
            _cache = cache;
        }

        public async Task<Item> GetItemByIdAsync(int id, string itemType, string[] externalGroups)
        {
            // This empty item is returned when the post or the parsing throws.
            Item item = new Item();

            // Asks for the item in read mode, with text images turned into links that point
            // through the middleware.
            var requestModel = new GetItemByIdRequestModel
            {
                Id = id,
                IsEditMode = false,
                ItemType = itemType,
                ShouldConvertTextImagesToMiddlewareFriendlyLinks = true,
                ExternalGroups = externalGroups
            };

            try
            {
                //send http post and process response
                var response = await PostAsJsonAsync<GetItemByIdRequestModel>("getItemByIdExternal", requestModel);
                item = await response.Content.ReadFromJsonAsync<Item>();
            }
            catch (Exception ex)
            {
                _logger.LogError(ex.Message.ToString());
            }

            return item;
        }

        public async Task<ItemsResult> GetItemsAsync(string[] externalGroups, string itemType, int? categoryId = null)
        {
            ItemsResult itemsResult = new ItemsResult();

            // A null from the cache counts as a miss, and only then is the request sent.
            var cachedItems = await _cache.GetCachedItemsAsync(externalGroups, itemType, categoryId);
            if (cachedItems != null)
            {
                return cachedItems;
            }

            // Asks for 50 non-archived items, most recently updated first, optionally limited to
            // one category.
            var requestModel = new GetItemsListRequestModel
            {
                ExternalGroups = externalGroups,
                Amount = 50,
                Itemtype = itemType,
                CategoryId = categoryId,
                ShowArchived = false,
                OrderBy = "updatedatetime",
                OrderDirection = "descending"
            };

            try
            {
                //sende http post og process resultat
                var response = await PostAsJsonAsync<GetItemsListRequestModel>("getItemsList", requestModel);
                itemsResult = await response.Content.ReadFromJsonAsync<ItemsResult>();
                // Runs only after the post and the parsing have not thrown, so a failed request is
                // not cached and the next call tries again.
                await _cache.SaveItemsToCacheAsync(itemsResult, externalGroups, itemType, categoryId);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex.Message.ToString());
            }

            return itemsResult;
        }

        //IMPLEMENT SEPARATE ON ENTER HOOKS HERE
        protected override void OnHttpMethodEnter()
        {
            // Runs before every wrapped request, so each one uses the "items" extension.
            SetBaseAdressExtension(baseAddressExtension);
        }
    }
}
