using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Beboerweb.Shared.Models.NemLeje;
using Beboerweb.Shared.Models.Eltevia;
using Blazored.SessionStorage;
using Microsoft.Extensions.Logging;
using Microsoft.JSInterop;

namespace Beboerweb.Client.Services
{
    public class TenanciesClient
    {
        private readonly HttpClient _client;
        private readonly ILogger<TenantClient> _logger;

        public TenanciesClient(HttpClient client, ILogger<TenantClient> logger)
        {
            _client = client;
            _logger = logger;
        }


        /// <summary>
        /// Get tenancy details and set the icon to bind
        /// </summary>
        /// <param name="companyNo"></param>
        /// <param name="departmentNo"></param>
        /// <param name="tenancyNo"></param>
        /// <returns></returns>
        public async Task<TenancyDetailsResult> getTenancyDetail(int companyNo, int departmentNo, int tenancyNo)
        {
            // The same search endpoint serves single-home details; with set=eltevia and a tenancy
            // number the first item in the returned list is taken as the home.
            var urlParams = "/n//Directproviders/searchtenancies.ashx?companyNo=" + companyNo + "&departmentNo=" + departmentNo + "&set=eltevia&tenancyNo=" + tenancyNo;
            var data = await _client.GetFromJsonAsync<List<TenancyDetailsResult>>(urlParams);
            // First() throws when the service returns an empty list, so an unknown tenancy
            // surfaces as an exception here.
            var tenancy = data.First();

            foreach (var file in tenancy.Tenancy.Files)
            {
                // Every file whose type name contains "blueprint" overwrites the previous one, so
                // the last match becomes the floor plan.
                if (file.TypeName.ToLower().Contains("blueprint"))
                {
                    tenancy.BluePrint = file;
                }
            }

            //Add default icon if no icon is given by the client resource
            foreach (var egenskab in tenancy.Facts)
            {
                if (string.IsNullOrEmpty(egenskab.BeboerwebIcon))
                {
                    // Headers are trimmed and lowercased first because the icon lookup compares
                    // exact lowercase strings, e.g. " Husdyr " becomes "husdyr".
                    egenskab.BeboerwebIcon = tenancyIcon(egenskab.Header.Trim().ToLowerInvariant());
                }
            }

            return tenancy;
        }


        /// <summary>
        /// Get tenancy details and set the icon to global visualization
        /// </summary>
        /// <param name="companyNo"></param>
        /// <param name="departmentNo"></param>
        /// <param name="roomNo"></param>
        /// <returns></returns>
        public async Task<TenancyDetailsResult> getTenancyWishDetail(int companyNo, int departmentNo, int roomNo)
        {
            // Unlike the detail call, this one filters by room count instead of a tenancy number
            // and still keeps only the first result.
            var urlParams = "/n/Directproviders/searchtenancies.ashx?companyNo=" + companyNo + "&departmentNo=" + departmentNo + "&set=eltevia&roomcount=" + roomNo;
            var data = await _client.GetFromJsonAsync<List<TenancyDetailsResult>>(urlParams);
            // No home with that room count gives no result.
            var tenancy = data.FirstOrDefault();
            if (tenancy == null)
            {
                return null;
            }

            foreach (var file in tenancy.Tenancy.Files)
            {
                if (file.TypeName.ToLower().Contains("blueprint"))
                {
                    tenancy.BluePrint = file;
                }
            }

            //Add default icon if no icon is given by the client resource
            foreach (var egenskab in tenancy.Facts)
            {
                if (string.IsNullOrEmpty(egenskab.BeboerwebIcon))
                {
                    egenskab.BeboerwebIcon = tenancyIcon(egenskab.Header.Trim().ToLowerInvariant());
                }
            }

            return tenancy;
        }

        /// <summary>
        /// Search for tenancies.
        /// This will return a list of all tenancies. You can search by municipality, city, rooms, area and pets - depending on what is supported by the api
        /// </summary>
        public async Task<TenancySearchResult> searchTenancies(TenancySearchFormObject searchFormObject)
        {
            //Add required params
            var urlParams = "/n/Directproviders/searchTenancies.ashx?set=base" +
                //set=base is required to get a list of all tenancies
                "&numberofobjects=" + searchFormObject.numberofobjects +
                //Number of results per page
                "&pageno=" + searchFormObject.pageno;
            //Page number

            //Add optional params
            var includedRooms = searchFormObject.rooms.Where(r => r != "0").ToList();
            if (includedRooms.Any())
            {
                urlParams += "&roomcount=" + string.Join(",", includedRooms);
            }
            if (searchFormObject.areas.Any())
            {
                urlParams += "&areas=" + string.Join(",", searchFormObject.areas);
            }
            if (searchFormObject.petOptions.Any())
            {
                urlParams += "&pets=" + string.Join(",", searchFormObject.petOptions);
            }
            if (searchFormObject.municipalities.Any())
            {
                urlParams += "&municipalities=" + string.Join(",", searchFormObject.municipalities);
            }
            if (searchFormObject.cities.Any())
            {
                urlParams += "&cities=" + string.Join(",", searchFormObject.cities);
            }
            if (searchFormObject.tenancytypes.Any())
            {
                urlParams += "&tenancytypes=" + string.Join(",", searchFormObject.tenancytypes);
            }
            if (searchFormObject.apartmenttypes.Any())
            {
                urlParams += "&apartmenttypes=" + string.Join(",", searchFormObject.apartmenttypes);
            }
            if (searchFormObject.premistypes.Any())
            {
                urlParams += "&premis=" + string.Join(",", searchFormObject.premistypes);
            }
            if (searchFormObject.availonly)
            {
                urlParams += "&availonly=true";
            }
            // The simple pets flag adds pets=1 only when no specific pet options were chosen, so
            // the query never carries two pets parameters.
            if (searchFormObject.petsvalue != 0 && !searchFormObject.petOptions.Any())
            {
                //If userselect checkbox but simple says yes/no (checkobx value bringt out dog)
                urlParams += "&pets=1";
            }

            if (!string.IsNullOrEmpty(searchFormObject.addressSearch))
            {
                // The address is URL-encoded, so characters such as '&' or '#' stay part of it.
                urlParams += "&address=" + Uri.EscapeDataString(searchFormObject.addressSearch);
            }

            // Minimum area and maximum rent are always sent, even when they hold their default
            // values.
            urlParams += "&sqmmin=" + searchFormObject.sqmmin;

            urlParams += "&rentmax=" + searchFormObject.rentmax;

            TenancySearchResult ret = await _client.GetFromJsonAsync<TenancySearchResult>(urlParams);

            return ret;

        }

        /// <summary>
        /// Search for tenancies and returns all results including information for each tenancy.
        /// </summary>
        public async Task<TenancySearchResult> searchTenanciesAllResults(TenancySearchFormObject searchFormObject)
        {
            //Add required params
            var urlParams = "/n/Directproviders/searchTenancies.ashx?set=base";

            //Add optional params
            var includedRooms = searchFormObject.rooms.Where(r => r != "0").ToList();
            if (includedRooms.Any())
            {
                urlParams += "&roomcount=" + string.Join(",", includedRooms);
            }
            if (searchFormObject.areas.Any())
            {
                urlParams += "&areas=" + string.Join(",", searchFormObject.areas);
            }
            if (searchFormObject.petOptions.Any())
            {
                urlParams += "&pets=" + string.Join(",", searchFormObject.petOptions);
            }
            if (searchFormObject.municipalities.Any())
            {
                urlParams += "&municipalities=" + string.Join(",", searchFormObject.municipalities);
            }
            if (searchFormObject.cities.Any())
            {
                urlParams += "&cities=" + string.Join(",", searchFormObject.cities);
            }
            if (searchFormObject.tenancytypes.Any())
            {
                urlParams += "&tenancytypes=" + string.Join(",", searchFormObject.tenancytypes);
            }
            if (searchFormObject.apartmenttypes.Any())
            {
                urlParams += "&apartmenttypes=" + string.Join(",", searchFormObject.apartmenttypes);
            }
            if (searchFormObject.premistypes.Any())
            {
                urlParams += "&premis=" + string.Join(",", searchFormObject.premistypes);
            }
            if (searchFormObject.availonly)
            {
                urlParams += "&availonly=true";
            }
            if (searchFormObject.petsvalue != 0 && !searchFormObject.petOptions.Any())
            {
                //If userselect checkbox but simple says yes/no (checkobx value bringt out dog)
                urlParams += "&pets=1";
            }
            // With addall set, the search call also asks the service to add all matches to the
            // wish list.
            if (searchFormObject.addall)
            {
                urlParams += "&addalltowishlist=true";
            }

            if (!string.IsNullOrEmpty(searchFormObject.addressSearch))
            {
                urlParams += "&address=" + Uri.EscapeDataString(searchFormObject.addressSearch);
            }

            urlParams += "&sqmmin=" + searchFormObject.sqmmin;

            urlParams += "&rentmax=" + searchFormObject.rentmax;

            TenancySearchResult ret = await _client.GetFromJsonAsync<TenancySearchResult>(urlParams);

            return ret;

        }


        /// <summary>
        /// Get fontawesome icon
        /// </summary>
        /// <param name="header"></param>
        /// <returns></returns>
        public string tenancyIcon(string header)
        {
            switch (header)
            {
                case "husdyr": return "fa-paw";
                case "have": return "fa-leaf";
                case "altan": return "fa-leaf";
                case "elevator": return "fa-sort-circle-up";
                case "byggeår": return "fa-home";
                case "lejemålstype": return "fa-house";
                case "vaskeri": return "fa-washer";
                case "fælles vaskeri": return "fa-washer";
                case "tv/internet": return "fa-desktop";
                //Hårde hvidevarer
                case "emhætte": return "fa-fan";
                case "fryser": return "fa-refrigerator";
                case "køleskab": return "fa-refrigerator";
                case "vaskemaskine": return "fa-washer";
                case "hårde hvidevarer": return "fa-washer";
                case "tørretumbler": return "fa-dryer";
                case "el": return "fa-outlet";
                case "egnet for gangbesværede": return "fa-wheelchair";
                case "lokaleleje": return "fa-users-class";
                case "parkering": return "fa-car-side";
                case "vand": return "fa-tint";
                case "varme": return "fa-fire";
                case "energimærkning": return "fa-sun";
                //default - ikon til beboerweb
                default: return "fa-building";
            };
        }
    }
}
