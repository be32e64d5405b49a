/*
 * HTTP client for activity data, built on ElteviaHttpClient under the "activity" address segment.
 * Each method calls the base class's request helpers inside a try block. Any exception thrown
 * there is logged and a fallback result is returned instead of passing the exception on.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using System.Threading.Tasks;
using Beboerweb.Shared.Models.Eltevia;
using Beboerweb.Shared.RequestModels.Eltevia;
using Microsoft.Extensions.Logging;

namespace Beboerweb.Client.Services
{
    public class ActivityClient : ElteviaHttpClient
    {
        private readonly string baseAddressExtension = "activity";
        private readonly ILogger<ActivityClient> _logger;

        public ActivityClient(HttpClient client, ILogger<ActivityClient> logger) : base(client)
        {
            _logger = logger;
        }

        public async Task<Activity> GetActivityByIdAsync(int id)
        {
            // Returned unchanged if the request throws, so a failed call yields a
            // default-constructed Activity.
            Activity activity = new Activity();

            try
            {
                activity = await this.GetFromJsonAsync<Activity>($"activity/{id}");
            }
            catch (System.Exception ex)
            {
                _logger.LogError(ex.Message.ToString());
            }

            return activity;
        }

        public async Task ICS(int id)
        {
            try
            {
                // Only a thrown exception is handled here; the response itself is not inspected.
                await GetAsync($"ICS/{id}");
            }
            catch (System.Exception ex)
            {
                _logger.LogError(ex.Message.ToString());
            }
        }

        /// <summary>
        /// Get activities using external groups as filter
        /// </summary>
        /// <returns></returns>
        public async Task<List<Activity>> GetActivitiesAsync(
            string[] externalGroups,
            int authorId,
            bool includeDrafts,
            bool includeRegistrationDeadlinePassed
            )
        {
            // Stays an empty list if either the post or the reading of the body throws.
            var activities = new List<Activity>();

            var model = new GetActivitiesRequestModel()
            {
                externalGroups = externalGroups,
                authorId = authorId,
                IncludeDrafts = includeDrafts,
                IncludeRegistrationDeadlinePassed = includeRegistrationDeadlinePassed
            };

            try
            {
                // The filters travel as a JSON POST body to the "activities" path rather than as
                // query parameters.
                var response = await this.PostAsJsonAsync("activities", model);
                //Get activities...
                activities = await response.Content.ReadFromJsonAsync<List<Activity>>();
            }
            catch (System.Exception ex)
            {
                _logger.LogError(ex.Message.ToString());
            }

            return activities;
        }

        protected override void OnHttpMethodEnter()
        {
            // Sets the "activity" segment on the base class when its HTTP-method hook runs.
            SetBaseAdressExtension(this.baseAddressExtension);
        }
    }
}
