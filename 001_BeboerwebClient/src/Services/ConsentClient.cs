using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Beboerweb.Shared.Models.NemLeje;
using Microsoft.Extensions.Logging;
using Microsoft.JSInterop;

namespace Beboerweb.Client.Services
{
    /// <summary>
    /// Talks to the portal's consent handlers through absolute paths on the injected HttpClient;
    /// unlike the other clients, failures are not caught and go back to the caller.
    /// </summary>
    public class ConsentClient
    {
        private readonly HttpClient _client;
        private readonly ILogger<ConsentClient> _logger;
        private readonly IJSRuntime _jsRuntime;

        public ConsentClient(HttpClient client, ILogger<ConsentClient> logger, IJSRuntime jsRuntime)
        {
            _client = client;
            _logger = logger;
            _jsRuntime = jsRuntime;
        }

        /// <summary>
        /// Get all consents for user
        /// </summary>
        /// <param name="selectedGUID">GUID to expand</param>
        /// <returns>List of consents</returns>
        public async Task<List<Consent>> GetCurrentEGUserConsent(string selectedGUID = "")
        {
            // Make the request
            var result = await _client.GetFromJsonAsync<List<Consent>>("/n/Directproviders/consentHandler.ashx");

            // Loop through all consents and replies
            if(result.Any())
            {
                // A null result throws at the Any call above; an empty list is returned unchanged.
                foreach(var consent in result)
                {
                    // Mark consent for expansion
                    consent.AllYesOrNotApplicable = true;
                    // Only the consent whose guid equals selectedGUID is expanded; with the
                    // default "" no consent normally matches, so all of them stay collapsed.
                    consent.Expanded = false;

                    if(consent.guid == selectedGUID)
                    {
                        consent.Expanded = true;
                    }

                    foreach (ConsentReply reply in consent.replies)
                    {
                        // A reply of 4 (No, per AnswerConsent) or 2 (unanswered, per
                        // ConsentsHasUnansweredReplies) clears AllYesOrNotApplicable; one such
                        // reply is enough, so the loop stops there.
                        if (reply.reply == 4 || reply.reply == 2)
                        {
                            // mark as not be expanded
                            consent.AllYesOrNotApplicable = false;
                            break;
                        }
                    }
                }
            }

            return result;
        }

        public async Task<ConsentInfo> GetCurrentEGUserConsentInfo()
        {

            // Make the request
            var result = await _client.GetFromJsonAsync<ConsentInfo>("/n/Directproviders/userhandlerIntranet.ashx?action=consentsandinfo");

            return result;
        }

        /// <summary>
        /// Answer a user consent by GUID, type/source
        /// </summary>
        /// <param name="guid">Guid for the selected consent</param>
        /// <param name="replycode">Source like: questionnaire</param>
        /// <param name="answer">Yes = 3, No = 4</param>
        /// <returns>Success</returns>
        public async Task<ConsentSaveReply> AnswerConsent(string guid, string replycode, int answer)
        {
            // guid and replycode are put into the query string without encoding. The update is
            // sent as a GET.
            string url = $@"/n/directproviders/consenthandler.ashx?action=update&guid={guid}&reply={answer}&replytotype={replycode}";

            var result = await _client.GetFromJsonAsync<ConsentSaveReply>(url);
            return result;
        }

        /// <summary>
        /// Checks if a list of consents has any unanswered replies in it
        /// </summary>
        public bool ConsentsHasUnansweredReplies(List<Consent> consents)
        {
            // consents and each replies list must not be null, or this throws.
            foreach (var consent in consents)
            {
                foreach (var reply in consent.replies)
                {
                    // A reply code of 2 marks an unanswered reply.
                    if (reply.reply == 2)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
