/*
 * Fetches the case texts for a short system name from the remote service and hands back a list,
 * falling back to an empty list when the request throws. The error is logged rather than rethrown,
 * and the override gives the base class "casetexts" as its address extension.
 */
using Beboerweb.Shared.Models.Eltevia;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace Beboerweb.Client.Services
{
    public class CaseTextClient : ElteviaHttpClient
    {
        private readonly ILogger<CaseTextClient> _logger;
        private readonly string baseAdressExtension = "casetexts";

        public CaseTextClient(HttpClient client, ILogger<CaseTextClient> logger) : base(client)
        {
            _logger = logger;
        }

        public async Task<IList<CaseText>> GetCaseTexts(string shortSystemName)
        {
            // This empty list is what the caller gets when the request below throws, so the caller
            // sees no texts instead of an exception.
            List<CaseText> texts = new List<CaseText>();

            try
            {
                // The short system name is placed directly into the relative path after
                // "getcasetexts/".
                texts = await GetFromJsonAsync<List<CaseText>>($"getcasetexts/{shortSystemName}");
            }
            catch(Exception e)
            {
                _logger.LogError(e.Message.ToString());
            }

            return texts;
        }

        protected override void OnHttpMethodEnter()
        {
            SetBaseAdressExtension(baseAdressExtension);
        }
    }
}
