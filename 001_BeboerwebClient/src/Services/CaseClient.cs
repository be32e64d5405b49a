using System;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Beboerweb.Shared;
using Beboerweb.Shared.Models.Eltevia;
using Beboerweb.Shared.RequestModels.Eltevia;
using Beboerweb.Shared.Models.NemLeje;
using FunctionRoom = Beboerweb.Shared.Models.Eltevia.FunctionRoom;

namespace Beboerweb.Client.Services
{
    /// <summary>
    /// Client for the "cases" endpoints. Most methods catch every exception, log only its message
    /// and hand back a default value instead of throwing.
    /// </summary>
    public class CaseClient : ElteviaHttpClient
    {
        private readonly ILogger<CaseClient> _logger;
        private readonly string baseAdressExtension = "cases";

        public CaseClient(ILogger<CaseClient> logger, HttpClient client) : base(client)
        {
            _logger = logger;
        }

        /// <summary>
        /// On any failure this returns the empty Case built below, not null, so callers cannot tell
        /// "not found" from "request failed" by a null check.
        /// </summary>
        public async Task<Case> GetCaseByIdAsync(int id, string interresentNumber)
        {
            Case caseItem = new Case();

            try
            { 
                // Both id and interresentNumber go straight into the path without escaping, so a
                // value holding '/' or '?' changes the route.
                caseItem = await GetFromJsonAsync<Case>($"getCaseByIdAndInteressentNumber/{id}/{interresentNumber}");
            }
            catch (Exception e)
            {
                _logger.LogError(e.Message.ToString());
            }

            return caseItem;
        }

        
        /// <summary>
        /// Get cases matching the request
        /// </summary>
        /// <param name="request">Query arguments for the cases</param>
        /// <returns>Cases that matches the query arguments</returns>
        public async Task<CasesResult> GetCasesAsync(
            GetCasesRequestModel request
        )
        {
            // A failed request or an unreadable body leaves this empty result, which callers see
            // as zero cases.
            CasesResult casesResult = new CasesResult();

            try
            {
                // Make to request
                var response = await PostAsJsonAsync<GetCasesRequestModel>($"getcases", request);
                // Parse the result
                casesResult = await response.Content.ReadFromJsonAsync<CasesResult>();
            }
            catch (Exception e)
            {
                _logger.LogError(e.Message.ToString());
            }

            return casesResult;
        }

        /// <summary>
        /// Save a new case
        /// </summary>
        /// <param name="caseItem">Case to be saved</param>
        /// <returns>Number of records created/updated</returns>
        public async Task<int> SaveCaseAsync(Case caseItem)
        {
            // 0 stays as the result when the call throws, so callers have to treat 0 as "not
            // saved".
            int id = 0;

            try
            {
                // Make to request
                var response = await PostAsJsonAsync<Case>($"save", caseItem);
                // Parse the result
                id = await response.Content.ReadFromJsonAsync<int>();
            }
            catch (Exception e)
            {
                _logger.LogError(e.Message.ToString());
            }

            return id;
        }

        public async Task<bool> UpdateCaseActive(int id, bool active)
        {
            UpdateCaseActiveRequestModel request = new UpdateCaseActiveRequestModel { Active = active, Id = id };

            try
            {
                // Only a success status counts as updated; a 4xx or 5xx reply returns false.
                var response = await PostAsJsonAsync<UpdateCaseActiveRequestModel>($"updatecaseactive", request).ConfigureAwait(false);
                return response.IsSuccessStatusCode;
            }
            catch (Exception e)
            {
                _logger.LogError(e.Message.ToString());
                return false;
            }
        }

        /// <summary>
        /// Save BAccount application to database
        /// </summary>
        /// <param name="application">CaseItem containing application data</param>
        /// <returns>True if the application was saved</returns>
        public async Task<bool> SaveBAccountApplicationAsync(BAccountApplication application)
        {
            int id = 0;

            try
            {
                 // The body is read as an int before the status is checked, so an error response
                 // with a non-numeric body throws and ends in false through the catch.
                 var response = await PostAsJsonAsync($"saveBAccountApplication", application);
                 id = await response.Content.ReadFromJsonAsync<int>();

                if(response.IsSuccessStatusCode)
                {
                    return true;
                }
            }
            catch (Exception e)
            {
                _logger.LogError(e.Message, e);
                return false;
            }

            return false;
        }

        /// <summary>
        /// Save function room to database
        /// </summary>
        /// <param name="functionRoom">Function room data</param>
        /// <returns>Saved record identity</returns>
        public async Task<int> SaveFunctionRoomAsync(FunctionRoom functionRoom)
        {
            // 0 is returned whenever the POST or parsing throws; the status code itself is not
            // checked.
            int id = 0;

            try
            {
                HttpResponseMessage response = await PostAsJsonAsync($"saveFunctionRoom", functionRoom);
                id = await response.Content.ReadFromJsonAsync<int>();
            }
            catch (Exception e)
            {
                _logger.LogError(e.Message, e);
            }

            return id;
        }

        /// <summary>
        /// Save service booking to database
        /// </summary>
        /// <param name="booking">Service booking data</param>
        /// <returns>Saved record identity</returns>
        public async Task<int> SaveServiceBookingAsync(ServiceBooking booking)
        {
            // As in SaveFunctionRoomAsync, 0 means the request or parsing threw.
            int id = 0;

            try
            {
                HttpResponseMessage response = await PostAsJsonAsync($"saveServiceBooking", booking);
                id = await response.Content.ReadFromJsonAsync<int>();
            }
            catch (Exception e)
            {
                _logger.LogError(e.Message, e);
            }

            return id;
        }

        /// <summary>
        /// Runs before each HTTP call in the base class, so every request from this client is
        /// routed under "cases".
        /// </summary>
        protected override void OnHttpMethodEnter()
        {
            SetBaseAdressExtension(baseAdressExtension);
        }
    }
}
