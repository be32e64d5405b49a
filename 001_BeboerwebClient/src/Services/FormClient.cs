/*
 * Loads a form by id from the forms service through the ElteviaHttpClient base with the "forms"
 * address extension; on failure the error is logged and an empty Form is returned.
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
    public class FormClient : ElteviaHttpClient
    {
        private readonly ILogger<FormClient> _logger;
        private readonly string baseAddressExtension = "forms";

        public FormClient(HttpClient client, ILogger<FormClient> logger) : base(client)
        {
            _logger = logger;
        }

        public async Task<Form> GetFormByIdAsync(int id)
        {
            Form form = new Form();

            try
            {
                // The id is appended to the path, so id 7 requests "getFormById/7" relative to the
                // base address.
                form = await GetFromJsonAsync<Form>("getFormById/" + id);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex.Message.ToString());
            }


            return form;
        }

        protected override void OnHttpMethodEnter()
        {
            SetBaseAdressExtension(baseAddressExtension);
        }
    }
}
