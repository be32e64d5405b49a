/*
 * Wraps calls for wish lists and housing offers made through the injected HttpClient: adding and
 * removing wishes, listing offers by state, answering offers, and building a signing request to
 * accept an offer. Most calls are GET requests to handler endpoints with query parameters, and
 * their JSON responses are read into shared models. GetOfferSigningLinks instead POSTs a JSON
 * request to a signing service and returns the signers from its reply. The three offer-list
 * methods share GetOfferList, each passing its own filter and taking the matching list from the
 * response.
 */
using Newtonsoft.Json.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Collections.Generic;
using Newtonsoft.Json;
using Beboerweb.Shared.Models.Eltevia;
using System;
using System.Net.Http.Json;
using Beboerweb.Shared.Models;
using Beboerweb.Shared.Models.NemLeje;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Logging;
using Beboerweb.Shared.Models.NemLeje.PenneoIntegration;
using Beboerweb.Client.Services.tenants;

namespace Beboerweb.Client.Services
{
    public class WishlistOfferlistClient
    {
        private readonly HttpClient _client;
        private readonly SettingClient settingClient;
        private readonly ITenantSettingsClient tenantSettingClient;
        private readonly NavigationManager _NavigationManager;
        private readonly ICurrentTenantClient _currentTenantClient;

        public WishlistOfferlistClient(HttpClient client, SettingClient settingClient, ITenantSettingsClient tenantSettingClient, ICurrentTenantClient currentTenantClient)
        {
            _client = client;
            this.settingClient = settingClient;
            this.tenantSettingClient = tenantSettingClient;
        }

        /// <summary>
        /// GetStringAsync throws on a non-success status, which is the only failure signal here;
        /// the response body is not inspected.
        /// </summary>
        public async Task removeFromWishListById( int wishId)
        {
            var url = "/n/DirectProviders/wishlisthandler.ashx?" + 
                    "removewish=true&wishid=" + wishId.ToString();

            var result = await _client.GetStringAsync(url);
        }

        public async Task<List<SignerInformation>> GetOfferSigningLinks(MemberOffer offer, MemberContainer member, bool additionalSigner, string domain, string backenddomain, string apiKey)
        {
            var settings = await settingClient.GetSettings();

            var tenantsettings = await this.tenantSettingClient.GetSettings();

            List<SignerInformation> ListOfSigners = new List<SignerInformation>();
            var signers = new List<SignerInformation>();

            // The member is always the first signer. The optional second signer gets a fixed name
            // and role and no email.
            var primarySigner = new SignerInformation()
            {
                Name = member.Name,
                Role = "Lejer",
                Email = member.Email
            };
            signers.Add(primarySigner);

            if (additionalSigner)
            {
                var additionaSigner = new SignerInformation()
                {
                    Name = "Ægtefælle/samlever",
                    Role = "Medlejer"
                };
                signers.Add(additionaSigner);
            }

#pragma warning disable CA1303 // Do not pass literals as localized parameters
            string baseUrl = "https://localhost:44315";

                baseUrl = "https://signing-integration.example";

#pragma warning restore CA1303 // Do not pass literals as localized parameters


            if (tenantsettings["UsePenneoToAcceptCustomername"] != null)
            {
                var usePenneoToAcceptCustomer = tenantsettings["UsePenneoToAcceptCustomername"].ToString();
            }

            // The caller's apiKey becomes a path segment, e.g. "k1" gives
            // ".../api/NemlejeServices/k1/NemlejeOfferAccept" on the base URL assigned above.
            var url = baseUrl + "/api/NemlejeServices/" + apiKey + "/NemlejeOfferAccept";
            string offerBackendUrl = backenddomain;
            string offerSignSuccessPageUrl = domain;
            var offerFileName = offer.offerDoc;



            var requestObject = new OfferSignCreateRequest();
            requestObject.Signers = signers;
            // Offers are identified as company-department-tenancy, e.g. 1, 2 and 30 give "1-2-30".
            // The same triplet recurs in the document URL, success URL and titles below.
            requestObject.offerIdentificationNumber = offer.CompanyNo.ToString() + "-" + offer.DepartmentNo.ToString() + "-" + offer.TenancyNo.ToString();
            // backenddomain is concatenated directly, so it must end with "/" for the handler path
            // to join correctly.
            requestObject.offerDocumentUrl = offerBackendUrl 
                        + "directproviders/externalofferhandler.ashx?" +
                            "action=getdocment" +
                            "&inet=" + member.InternetNumber.ToString() +
                            "&tenancy=" + offer.CompanyNo.ToString() + "-" + offer.DepartmentNo.ToString() + "-" + offer.TenancyNo.ToString() +
                            "&mno=" + ((int)member.Member.MemberNo).ToString() +
                            "&mcno=" + member.Member.MemberCompanyNo.ToString() +
                            "&offerid=" + offer.OfferId;

            // domain is concatenated the same way and must also end with "/". Success returns to
            // the offer list with the accepted triplet, and failure returns to the plain list.
            var offersignsuccessurl = offerSignSuccessPageUrl + "offerlist?acceptoffer=" + offer.CompanyNo.ToString() + "-" + offer.DepartmentNo.ToString() + "-" + offer.TenancyNo.ToString();
            requestObject.offerSignSuccessUrl = offersignsuccessurl;
            requestObject.offerSignFailUrl = offerSignSuccessPageUrl + "offerlist";
            // Example: offer 1-2-30 and member number 4711 give
            // "Accept_af_tilbud_1-2-30-4711.pdf".
            requestObject.offerDocumentTitle = "Accept_af_tilbud_" + offer.CompanyNo.ToString() + "-" + offer.DepartmentNo.ToString() + "-" + offer.TenancyNo.ToString() + "-" + ((int)member.Member.MemberNo).ToString() + ".pdf";
            requestObject.offerCaseTitle = "Accept af tilbud " + offer.CompanyNo.ToString() + "-" + offer.DepartmentNo.ToString() + "-" + offer.TenancyNo.ToString() + " " + ((int)member.Member.MemberNo).ToString();

            var json = JsonConvert.SerializeObject(requestObject);
            var data = new StringContent(JsonConvert.SerializeObject(requestObject), Encoding.UTF8, "application/json");

            // Any failure, whether network or deserialization, is swallowed, and the empty list
            // created above is returned. The status code is not checked before the body is parsed.
            try
            {
                var httpResponse = await _client.PostAsync(url, data);
                var content = await httpResponse.Content.ReadAsStringAsync();
                ListOfSigners = JsonConvert.DeserializeObject<List<SignerInformation>>(content);
            }
            catch (System.Exception exception)
            {
                var s = exception.InnerException?.ToString();
            }

            return ListOfSigners;


        }

        public async Task<WishlistActionResult> addOrRemoveFromWishList(TenancyNemlejeBase t, bool add)
        {
            // The add flag selects between the addwish and removewish parameters for the same
            // tenancy. GetFromJsonAsync throws on a non-success status.
            var url = "/n//DirectProviders/wishlisthandler.ashx?" +
                    "companyNo=" + t.CompanyNo.ToString() + "&departmentNo=" + t.DepartmentNo.ToString() + "&tenancyNo=" + t.TenancyNo.ToString();

            if (add)
            {
                url = url + "&addwish=true";
            }
            else
            {
                url = url + "&removewish=true";
            }


            var wishListActionResult = await _client.GetFromJsonAsync<WishlistActionResult>(url);


            return wishListActionResult;
        }



        public async Task<MemberOfferResponse> AnswerOffers(MemberOffer memberOffer, string answer, string comment = "")
        {
            // The comment is URL-escaped and a null comment is sent as empty. tenancyNo and answer
            // are appended as they are.
            var url = "/n/DirectProviders/offerhandler.ashx?" +
                    "tenancyNo=" + memberOffer.TenancyNo.ToString()
                    + "&answer=" + answer + "&comment=" + Uri.EscapeDataString(comment ?? "");


            var result = await _client.GetStringAsync(url);

            var anonymousObject = new { result = "" };
            var response = JsonConvert.DeserializeAnonymousType(result, anonymousObject);
            // Success means the JSON field "result" equals exactly "success". Any other value, or
            // a missing field, gives false.
            return new MemberOfferResponse() { IsSuccess = response.result == "success" };
        }

        /// <summary>
        /// Each state method asks the server for its filter and returns only the matching list,
        /// ignoring the others in the response; up to 50 offers are requested by default.
        /// </summary>
        public async Task<List<MemberOffer>> GetUnansweredOffers(int noofoffers = 50)
        {
            var offerList = await GetOfferList("getunanswered", noofoffers);
            return offerList.UnAnswered;
        }

        public async Task<List<MemberOffer>> GetInprogressOffers(int noofoffers = 50)
        {
            var offerList = await GetOfferList("getinprogress", noofoffers);
            return offerList.InProgress;
        }


        public async Task<List<MemberOffer>> GetAnsweredOffers(int noofoffers = 50)
        {
            var offerList = await GetOfferList("getanswered", noofoffers);
            return offerList.Answered;
        }

        private async Task<OfferList> GetOfferList(string filter, int noOfOffers)
        {
            Random rng = new Random();

            // The random rnd value gives each request a distinct URL, so repeated calls are not
            // answered from an HTTP cache.
            var url = "/n/DirectProviders/offerhandler.ashx?" +
                    "getofferlist=true" +
                    "&noofoffers=" + noOfOffers.ToString()
                    + "&rnd=" + rng.Next().ToString();

            // An empty filter leaves the parameter out entirely.
            if (filter != "")
            {
                url = url + "&filter=" + filter;
            }

            var result = await _client.GetFromJsonAsync<OfferList>(url);


            return result;
        }
    }
}
