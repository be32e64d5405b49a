/*
 * Reads file and item lists from the document library service through the ElteviaHttpClient base,
 * using the "documentLibrary" address extension set in OnHttpMethodEnter. Each method posts a
 * request model as JSON and deserializes the reply. On an exception the message is logged and the
 * empty result constructed at the start is returned.
 */
using Beboerweb.Shared.Models.Eltevia;
using Beboerweb.Shared.RequestModels.Eltevia;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Microsoft.Extensions.Options;
using Microsoft.Extensions.Logging;

namespace Beboerweb.Client.Services
{
    public class FileClient : ElteviaHttpClient
    {
        private readonly ILogger<FileClient> _logger;
        private readonly string baseAddressExtension = "documentLibrary";

        public FileClient(HttpClient client, ILogger<FileClient> logger) : base(client)
        {
            _logger = logger;
        }

        /// <summary>
        /// Asks for the files with the given ids that belong to one item. The server answers with a
        /// plain list, which is wrapped here into a FileItemCollection. That collection always has
        /// an empty next and a totalrows of 0, so those fields carry no paging information.
        /// </summary>
        public async Task<FileItemCollection> GetFilesByIdsAsync(int itemId, string itemType, List<int> ids, string fileItemType)
        {
            FileItemCollection fileItemCollection = new FileItemCollection();

            GetFilesByIdsRequestModel getFilesById = new GetFilesByIdsRequestModel
            {
                FileItemType = fileItemType,
                Ids = ids,
                ItemId = itemId,
                ItemType = itemType
            };

            try
            {
                var response = await PostAsJsonAsync("getFilesByIds", getFilesById);
                var fileItems = await response.Content.ReadFromJsonAsync<List<FileItem>>();

                fileItemCollection = new FileItemCollection
                {
                    fileitems = fileItems,
                    next = "",
                    totalrows = 0
                };
            }
            catch (Exception ex)
            {
                _logger.LogError(ex.Message.ToString());
            }

            return fileItemCollection;
        }

        /// <summary>
        /// Posts the external group names and returns the items result as the server sends it.
        /// </summary>
        public async Task<ItemsResult> GetItemsAsync(string[] externalGroups)
        {
            ItemsResult itemsResult = new ItemsResult();

            GetItemsListRequestModel items = new GetItemsListRequestModel
            {
                ExternalGroups = externalGroups
            };

            try
            {
                var response = await PostAsJsonAsync("getItemsListExternal", items);
                itemsResult = await response.Content.ReadFromJsonAsync<ItemsResult>();
            }
            catch (Exception ex)
            {
                _logger.LogError(ex.Message.ToString());
            }

            return itemsResult;
        }

        protected override void OnHttpMethodEnter()
        {
            SetBaseAdressExtension(baseAddressExtension);
        }
    }
}
