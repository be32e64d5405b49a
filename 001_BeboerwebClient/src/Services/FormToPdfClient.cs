/*
 * Turns a case into a PDF by posting the case as JSON to an external form-to-PDF handler, using
 * the injected HttpClient directly rather than the interceptor hooks. The customer name and case
 * id go in the query string. Any failure is logged and the caller gets an empty FormToPdf instead
 * of an exception.
 */
using Beboerweb.Shared.Models.MiscObjects;
using Beboerweb.Shared.Models.Eltevia;
using Microsoft.Extensions.Logging;
using System;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;

namespace Beboerweb.Client.Services
{
    public class FormToPdfClient
    {
        private readonly HttpClient _client;
        private readonly ILogger<FormToPdfClient> _logger;


        public FormToPdfClient(HttpClient client, ILogger<FormToPdfClient> logger)
        {
            _client = client;
            _logger = logger;
        }

        public async Task<FormToPdf> CaseToPdf(string customerName, Beboerweb.Shared.Models.Eltevia.Case caseItem)
        {

            // This empty result is what the caller gets if the request or the parsing throws.
            FormToPdf pdfResult = new FormToPdf();
            try
            {

                // A null customer name is sent as an empty value. A null caseItem throws here
                // inside the try, so it is logged rather than thrown to the caller.
                var response =  await _client.PostAsJsonAsync($"https://formtopdf.example/handlers/form2pdf.ashx?action=case2pdf&customer={Uri.EscapeDataString(customerName ?? "")}&caseid={caseItem.Id.ToString()}", caseItem);
                // The status code is not checked, so the body is parsed whatever the response
                // status.
                pdfResult = await response.Content.ReadFromJsonAsync<FormToPdf>();
            }
            catch (Exception ex)
            {
                _logger.LogError(ex.Message.ToString());
            }
            return pdfResult;
        }

        /// <summary>
        /// Sends the same request with skipsigning=true. The response is disposed unread and
        /// nothing is returned.
        /// </summary>
        public async Task TestCaseToPdf(string customerName, Beboerweb.Shared.Models.Eltevia.Case caseItem)
        {
            FormToPdf pdfResult = new FormToPdf();
            try
            {
                using var doAsync = await _client.PostAsJsonAsync($"https://formtopdf.example/handlers/form2pdf.ashx?action=case2pdf&customer={Uri.EscapeDataString(customerName ?? "")}&caseid={caseItem.Id.ToString()}&skipsigning=true", caseItem);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex.Message.ToString());
            }
        }
    }
}
