/*
 * Links a tenant to an external energy-data API at a fixed base URL. GetUserkey drives the flow:
 * it logs in with the credentials from the tenant settings to get an API key, posts the tenant's
 * lease period, and then asks for the user key of the tenancy. The API key and the user key are
 * both cached in session storage. UpdateLeasePeriods sets an Api-Key default header on the shared
 * HttpClient, and the later user-key GET depends on it, so that call order has to be kept.
 */
using Beboerweb.Shared.Models.NemLeje.KeepFokusIntegration;
using Beboerweb.Shared.Models.NemLeje;
using Blazored.SessionStorage;
using Microsoft.AspNetCore.Components;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text;
using System.Threading.Tasks;
using Beboerweb.Client.Services.tenants;

namespace Beboerweb.Client.Services
{
    public class KeepFokusClient
    {
        private readonly HttpClient _client;
        private readonly SettingClient _settingClient;
        private readonly ITenantSettingsClient _tenantSettingClient;
        private readonly NavigationManager _NavigationManager;
        private readonly ICurrentTenantClient _currentTenantClient;

        private readonly ISessionStorageService _sessionStorage;
        private readonly string _apibase = "https://app.keepfocus.dk/api/energy_guard/v2";

        public KeepFokusClient(HttpClient client, SettingClient settingClient, ITenantSettingsClient tenantSettingClient, ICurrentTenantClient currentTenantClient, ISessionStorageService sessionStorage)
        {
            _client = client;
            _settingClient = settingClient;
            _tenantSettingClient = tenantSettingClient;
            _sessionStorage = sessionStorage;
        }

        public async Task<KeepFokusApiKeyInfo> GetKeepFokusApiKey()
        {
            // Credentials come from the tenant settings. An empty or whitespace username or
            // password returns an empty info object without any request.
            var tenantProperties = await _tenantSettingClient.GetSettings();
            string usernameKF = tenantProperties["UsernameKF"].ToString();
            string passwordKF = tenantProperties["PasswordKF"].ToString();
            if (String.IsNullOrWhiteSpace(usernameKF) || String.IsNullOrWhiteSpace(passwordKF)) { return new KeepFokusApiKeyInfo(); }

            // The cache key is per username, so changed credentials lead to a new login.
            var cacheKey = $"KeepFokusApiKeyInfo_{usernameKF}";

            KeepFokusApiKeyInfo apiKeyInfo = await _sessionStorage.GetItemAsync<KeepFokusApiKeyInfo>(cacheKey);
            if (apiKeyInfo != null) return apiKeyInfo;

            apiKeyInfo = new KeepFokusApiKeyInfo();

            var url = _apibase + "/login";
            KeepFokusApiKeyRequest keepFokusApiKeyRequest = new KeepFokusApiKeyRequest() { username = usernameKF, password = passwordKF, locale = "da" };
            // Serialized with Newtonsoft.Json, with the locale fixed to Danish.
            StringContent contentIn = new StringContent(JsonConvert.SerializeObject(keepFokusApiKeyRequest), Encoding.UTF8, "application/json");
            try
            {
                var response = await _client.PostAsync(url, contentIn);
                string responseBody = await response.Content.ReadAsStringAsync();
                apiKeyInfo = JsonConvert.DeserializeObject<KeepFokusApiKeyInfo>(responseBody);
                // Caches only a successful login, meaning status_code 0 and a non-blank apiKey.
                // Other results are still returned but not cached, so the next call logs in again.
                if (apiKeyInfo != null && apiKeyInfo.status_code == 0 && !String.IsNullOrWhiteSpace(apiKeyInfo.result.apiKey))
                {
                    await _sessionStorage.SetItemAsync(cacheKey, apiKeyInfo);
                }
            }
            catch (Exception ex)
            {
                // The exception is swallowed. The caller gets whatever apiKeyInfo holds at this
                // point, which is the empty object if the post itself failed.
                var j = ex.ToString();
            }

            return apiKeyInfo;
        }


        public async Task<string> GetUserkey(EgUserContainer egUserContainer)
        {
            // The user key is cached per InternetNo, and a blank stored value counts as a miss.
            var cacheKey = $"KeepFokusUserKey_Interessentnr_{egUserContainer.InternetNo}";
            string userkey = await _sessionStorage.GetItemAsync<string>(cacheKey);
            if (!String.IsNullOrWhiteSpace(userkey)) { return userkey; }
            KeepFokusApiKeyInfo apikeyinfo = await GetKeepFokusApiKey();
            // The lease update has to succeed before the lookup. It also sets the Api-Key header
            // that the lookup request carries.
            bool ok = await UpdateLeasePeriods(egUserContainer, apikeyinfo);
            if (ok)
            {

                // apikeyinfo.result cannot be null here, because the update reports success only
                // when result.user exists.
                KeepFokusUserKeyInfo keepFokusUserKeyInfo = await GetUserKeyResult(egUserContainer.Tenant.CompanyNo, egUserContainer.Tenant.DepartmentNo, egUserContainer.Tenant.TenancyNo, apikeyinfo.result.user.customer_id, apikeyinfo.result.apiKey);
                // When there are several keys, the first one is taken.
                if (keepFokusUserKeyInfo != null && keepFokusUserKeyInfo.result != null && keepFokusUserKeyInfo.result.Any()) { userkey = keepFokusUserKeyInfo.result.First().user_key; }
                // A blank key is not cached, so a later call tries the whole flow again.
                if (!string.IsNullOrWhiteSpace(userkey)) { await _sessionStorage.SetItemAsync(cacheKey, userkey); }
            }
            // If the update failed, this is still the blank or null value read from session
            // storage.
            return userkey;
        }

        /// <summary>
        /// Sets no API key itself and uses the Api-Key default header left by UpdateLeasePeriods. A
        /// null companyNo is sent as an empty company_no value. Exceptions are not caught here or
        /// in GetUserkey.
        /// </summary>
        private async Task<KeepFokusUserKeyInfo> GetUserKeyResult(short? companyNo, short departmentNo, short tenancyNo, int customer_id, string apiKey)
        {
            var url = _apibase + "/cards/user_keys?customer_id=" + customer_id.ToString() + "&company_no=" + companyNo.ToString() + "&department_no=" + departmentNo.ToString() + "&tenancy_no=" + tenancyNo.ToString();
            KeepFokusUserKeyInfo result = await _client.GetFromJsonAsync<KeepFokusUserKeyInfo>(url);
            return result;
        }

        /// <summary>
        /// Returns false without any request when the key info has no user or the tenant has no
        /// occupation date. Otherwise it returns true only for a success status.
        /// </summary>
        public async Task<bool> UpdateLeasePeriods(EgUserContainer egUserContainer, KeepFokusApiKeyInfo apikeyinfo)
        {
            bool updateOk = false;
            if (apikeyinfo?.result?.user == null) { return updateOk; }
            int customer_id = apikeyinfo.result.user.customer_id;
            string apikey = apikeyinfo.result.apiKey;
            // Sends add_only=false on the lease-period request.
            string url = _apibase + "/lease_periods?customer_id=" + customer_id.ToString() + "&add_only=false";
            DateTime? occupationdate = egUserContainer.Tenant.OccupationDate;

            if(occupationdate != null)
            { 
                LeasePeriod leasePeriod = new LeasePeriod() { occupation_date = occupationdate.Value, tenant_no = (int)egUserContainer.Tenant.TenantNo };
                List<LeasePeriod> leasePeriods = new List<LeasePeriod>() { leasePeriod };

                // Sends one request entry for the tenancy, holding a single period built from the
                // occupation date and tenant number.
                KeepFokusLeasePeriodsRequest leasePeriodsRequest = new KeepFokusLeasePeriodsRequest() { company_no = (int)egUserContainer.Tenant.CompanyNo, department_no = (int)egUserContainer.Tenant.DepartmentNo, tenancy_no = (int)egUserContainer.Tenant.TenancyNo, periods = leasePeriods };
                var request = new List<KeepFokusLeasePeriodsRequest>() { leasePeriodsRequest };
                // The uppercase Z is not a .NET format specifier, so it is written literally. The
                // date is not converted to UTC.
                JsonSerializerSettings leasePeriodsSerializerSettings = new JsonSerializerSettings() { DateFormatString = "yyyy-MM-ddTHH:mm:ss.fffZ" };
                StringContent contentIn = new StringContent(JsonConvert.SerializeObject(request, leasePeriodsSerializerSettings), Encoding.UTF8, "application/json");
                try
                {
                    // Removing before adding keeps one Api-Key value. The header stays on the
                    // shared client for later requests.
                    _client.DefaultRequestHeaders.Remove("Api-Key");
                    _client.DefaultRequestHeaders.Add("Api-Key", apikey);
                    var response = await _client.PostAsync(url, contentIn);

                    // Only a 2xx status counts as success.
                    if (response != null && response.IsSuccessStatusCode) { updateOk = true; }
                }
                catch (Exception ex)
                {
                    var j = ex.ToString();
                    updateOk = false;
                }
            }
            return updateOk;
        }



    }
}
