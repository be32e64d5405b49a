/*
 * HTTP client for activity registrations, built on ElteviaHttpClient under the
 * "activityregistration" segment. It reads how many registrations an activity has and posts a
 * registration to be saved. Any thrown exception is logged and a fallback value is returned.
 */
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using System.Threading.Tasks;
using Beboerweb.Shared.Models.Eltevia;
using Microsoft.Extensions.Logging;

namespace Beboerweb.Client.Services
{
    public class ActivityRegistrationClient : ElteviaHttpClient
    {
        private readonly string baseAddressExtension = "activityregistration";
        private readonly ILogger<ActivityRegistrationClient> _logger;

        public ActivityRegistrationClient(HttpClient client, ILogger<ActivityRegistrationClient> logger) : base(client)
        {
            _logger = logger;
        }

        public async Task<int> GetActivityRegistrationCountAsync(int id = 0)
        {
            // Stays 0 if the request throws, so a failed lookup looks the same as an activity with
            // no registrations.
            int count = 0;

            try
            {
                count = await this.GetFromJsonAsync<int>($"activityRegistrationCount/{id}");
            }
            catch (System.Exception ex)
            {
                _logger.LogError(ex.Message.ToString());
            }

            return count;
        }

        /// <summary>
        /// Save activityregistration in database
        /// </summary>
        /// <param name="activityRegistration"></param>
        /// <returns></returns>
        public async Task<ActivityRegistration> SaveActivityRegistrationAsync(ActivityRegistration activityRegistration)
        {
            // If the request fails or the server refuses the save, null is returned.
            try
            {
                var response = await this.PostAsJsonAsync("save", activityRegistration);
                response.EnsureSuccessStatusCode();
                // The object read from the response body replaces the argument, so the caller
                // receives the server's version, not the one it sent.
                activityRegistration = await response.Content.ReadFromJsonAsync<ActivityRegistration>();
            }
            catch (System.Exception ex)
            {
                _logger.LogError(ex.Message.ToString());
                activityRegistration = null;
            }

            return activityRegistration;
        }

        protected override void OnHttpMethodEnter()
        {
            // Sets the "activityregistration" segment on the base class when its HTTP-method hook
            // runs.
            SetBaseAdressExtension(this.baseAddressExtension);
        }
    }
}
