/*
 * Fetches form metadata for a list and content type from the "formmetadata" service through the
 * ElteviaHttpClient base; on an exception the message is logged and an empty FormMetaData is
 * returned.
 */
using Beboerweb.Shared.Models.Eltevia;
using Beboerweb.Shared.RequestModels.Eltevia;
using System;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Microsoft.Extensions.Options;
using Microsoft.Extensions.Logging;

namespace Beboerweb.Client.Services
{
    public class FormMetaDataClient : ElteviaHttpClient
    {
        private readonly ILogger<FormMetaDataClient> _logger;
        private readonly string baseAdressExtension = "formmetadata";

        public FormMetaDataClient(HttpClient client, ILogger<FormMetaDataClient> logger) : base(client)
        {
            _logger = logger;
        }

        public async Task<FormMetaData> GetFormMetaDataAsync(string listName, string contentTypeId)
        {
            FormMetaData formMetaData = new FormMetaData();

            // The list name is sent in the title field. Hidden fields are always excluded and
            // lookup values always included, and callers can't change either setting.
            GetFormMetaDataModel getFormMetaData = new GetFormMetaDataModel
            {
                ContentTypeId = contentTypeId,
                title = listName,
                ExcludeHiddenFields = true,
                IncludeLookupValues = true
            };

            try
            {
                var response = await PostAsJsonAsync("getFormMetaData", getFormMetaData);
                formMetaData = await response.Content.ReadFromJsonAsync<FormMetaData>();
            }
            catch (Exception ex)
            {
                _logger.LogError(ex.Message.ToString());
            }

            return formMetaData;

        }

        protected override void OnHttpMethodEnter()
        {
            SetBaseAdressExtension(baseAdressExtension);
        }

    }

}
