/*
 * Wraps calls to a local energy web API so the client can fetch a tenant's overview, trigger an
 * import and load charted value sets. All three methods build the same tenant key from four tenant
 * numbers joined by hyphens and put the organisation in the URL path. The value-set call also
 * rescales every reading in both series to a percentage of their shared maximum before returning
 * it. The HttpClient is injected once and shared by all requests.
 */
using Beboerweb.Shared.Models.Energy;
using Beboerweb.Shared.Models.NemLeje;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using System.Threading.Tasks;

namespace Beboerweb.Client.Services
{
    public class EnergyServiceClient
    {
        private readonly HttpClient _client;

        public EnergyServiceClient(HttpClient client)
        {
            _client = client;
        }

        public async Task <CommonOverview> getEnergyOverview(Tenant tenant,string organisation)
        {
            // Tenant numbers 1, 2, 3 and 4 give the key "1-2-3-4", which becomes the last segment
            // of the URL.
            string key = tenant.CompanyNo.ToString() + "-" + tenant.DepartmentNo.ToString() + "-" + tenant.TenancyNo.ToString() + "-" + tenant.TenantNo.ToString();
            string url = $"https://localhost:44358/api/Values/{organisation}/{key}";

            return await _client.GetFromJsonAsync<CommonOverview>(url);
        }
        public async Task<EnergyImportResponse> PrepareData(Tenant tenant, string organisation)
        {
            string key = tenant.CompanyNo.ToString() + "-" + tenant.DepartmentNo.ToString() + "-" + tenant.TenancyNo.ToString() + "-" + tenant.TenantNo.ToString();
            string url = $"https://localhost:44358/api/Import/{organisation}/{key}";
            return await _client.GetFromJsonAsync<EnergyImportResponse>(url);
        }

        public async Task<CommonValueSet> getEnergyValueSet(Tenant tenant, string organisation, DateTime date, string inteval, string type, string meterid)
        {
            string key = tenant.CompanyNo.ToString() + "-" + tenant.DepartmentNo.ToString() + "-" + tenant.TenancyNo.ToString() + "-" + tenant.TenantNo.ToString();
            // The date is sent as year-month-day, and the meter id becomes an extra segment only
            // when it is not empty.
            string url = $"https://localhost:44358/api/Values/{organisation}/{key}/{date.ToString("yyyy-MM-dd")}/{inteval}/{type}";
            if (!string.IsNullOrEmpty(meterid))
            {
                url = url + "/" + meterid;
            }


            var values = await _client.GetFromJsonAsync<CommonValueSet>(url);
            // Normalize and Percent Of Max
            double MaxValue = 0;
            foreach (var v in values.values)
            {
                if (v.value > MaxValue)
                {
                    MaxValue = v.value;
                }
            }
            foreach (var v in values.valuesCompare)
            {
                if (v.value > MaxValue)
                {
                    MaxValue = v.value;
                }
            }
            // Now we know the max, so lets calculate pctOfMax
            foreach (var v in values.values)
            {
                // A value of 50 with a maximum of 200 gives 25. Zero or negative values, or a
                // maximum of 0, give 0, so there is no division by zero.
                if (MaxValue > 0 && v.value >0)
                {
                    v.pctOfMax = (v.value / MaxValue) * 100;
                }
                else
                {
                    v.pctOfMax = 0;
                }
                if(v.value > MaxValue)
                {
                    MaxValue = v.value;
                }
            }
            foreach (var v in values.valuesCompare)
            {
                if (MaxValue > 0 && v.value > 0)
                {
                    v.pctOfMax = (v.value / MaxValue) * 100;
                }
                else
                {
                    v.pctOfMax = 0;
                }
                if (v.value > MaxValue)
                {
                    MaxValue = v.value;
                }
            }
            // Replacing a null list with an empty one lets callers loop over MeterIDs without
            // checking for null.
            if (values.MeterIDs == null)
            {
                values.MeterIDs = new List<string>(); ;
            }
                return values;
        }
    }
}
