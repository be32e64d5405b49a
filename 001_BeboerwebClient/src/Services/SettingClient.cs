/*
 * Reads the middleware settings list with a GET to "getsettings" under the "setting" base-address
 * extension. Through the base class this becomes "api/getsettings". Failures are logged and an
 * empty list is returned.
 */
using Beboerweb.Client.Cache.Factories;
using Beboerweb.Shared.Models.Eltevia;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace Beboerweb.Client.Services
{
    public class SettingClient : ElteviaHttpClient
    {
        private readonly ILogger<SettingClient> _logger;
        private readonly ISettingCacheFactory cacheFactory;
        private readonly string baseAdressExtension = "setting";

        public SettingClient(HttpClient client, ILogger<SettingClient> logger, ISettingCacheFactory cacheFactory ) 
            : base(client)
        {
            _logger = logger;
            this.cacheFactory = cacheFactory;
        }

        /// <summary>
        /// There is no caching in this method, so every call sends a request.
        /// </summary>
        public async Task<IList<Setting>> GetSettings()
        {
            List<Setting> settings = new List<Setting>();
            try
            {
                //send http post and process response
                settings = await GetFromJsonAsync<List<Setting>>("getsettings");

            }
            catch (Exception ex)
            {
                _logger.LogError(ex.Message.ToString());
            }

            return settings;

        }

        //IMPLEMENT SEPARATE ON ENTER HOOKS HERE
        protected override void OnHttpMethodEnter()
        {
            // Runs before each wrapped request, so every call here uses the "setting" extension.
            SetBaseAdressExtension(baseAdressExtension);
        }


    }
}
