/*
 * Fetches the tenant's settings from "/settings", relative to the injected client's base address,
 * as a Hashtable of key/value pairs. Any exception is logged and swallowed, so callers get an
 * empty table instead of an error.
 */
using Beboerweb.Client.Services.tenants;
using Beboerweb.Shared.Models.Eltevia;
using Beboerweb.Shared.Models.NemLeje;
using Beboerweb.Shared.Models.NemLeje.PenneoIntegration;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;

namespace Beboerweb.Client.Services
{
    public class TenantSettingsClient : ITenantSettingsClient
    {
        private readonly HttpClient httpClient;
        private readonly ILogger<TenantSettingsClient> logger;

        public TenantSettingsClient(HttpClient httpClient, ILogger<TenantSettingsClient> logger)
        {
            this.httpClient = httpClient;
            this.logger = logger;
        }

        public async Task<Hashtable> GetSettings()
        {
            // Starts empty so that a failed request or parse returns an empty table rather than
            // null.
            Hashtable settings = new Hashtable();
            try
            {
                var httpResponse = await httpClient.GetAsync("/settings");
                // The status code is not checked, so an error response is parsed like any other
                // body. It reaches the catch only if parsing throws.
                settings = await httpResponse.Content.ReadFromJsonAsync<Hashtable>();
            }
            catch (System.Exception e)
            {
                logger.LogError(e, e.Message);
            }

            return settings;
        }
    }


}
