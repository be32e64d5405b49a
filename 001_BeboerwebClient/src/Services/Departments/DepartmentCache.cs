/*
 * Caches department search results, facility lists and document sets in session storage. Keys are
 * built from customer, data type, company number and department number. Each getter and its
 * matching save call the same key builder with the same type argument, which is what lets a read
 * find an earlier write. The type name in the key keeps the three kinds apart for the same
 * department. Nothing here expires.
 */
using Beboerweb.Client.Cache.Abstractions;
using Beboerweb.Shared.Models.NemLeje;
using Blazored.SessionStorage;
using Microsoft.JSInterop;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Beboerweb.Client.Services.Departments
{
    public class DepartmentCache : CacheHandler, IDepartmentCache
    {
        public DepartmentCache(ISessionStorageService sessionStorage, TenantClient client, IJSRuntime jsRuntime, tenants.ICurrentTenantClient currentTenantClient) : base(sessionStorage, client, jsRuntime, currentTenantClient)
        {
        }
        public async Task<DepartmentSearchWrapper> GetCachedDepartmentAsync(int companyNo, int departmentNo)
        {
            string key = await GetCustomerUniqueKeyBasedOnCompanyNoAndDepartmentNoAsync<DepartmentSearchWrapper>(companyNo, departmentNo);
            // Reads the entry written by SaveDepartmentToCacheAsync for the same company and
            // department.
            return await sessionStorage.GetItemAsync<DepartmentSearchWrapper>(key);
        }

        public async Task<List<DepartmentFact>> GetCachedDepartmentFacilitiesAsync(int companyNo, int departmentNo)
        {
            // The key uses DepartmentFact, not List<DepartmentFact>, to match
            // SaveDepartmentFacilitiesToCacheAsync. Changing one type argument without the other
            // makes reads miss.
            string key = await GetCustomerUniqueKeyBasedOnCompanyNoAndDepartmentNoAsync<DepartmentFact>(companyNo, departmentNo);
            return await sessionStorage.GetItemAsync<List<DepartmentFact>>(key);
        }

        public async Task<DepartmentDocumentServiceWrapper> GetCachedDepartmentDocumentsAsync(int companyNo, int departmentNo)
        {
            string key = await GetCustomerUniqueKeyBasedOnCompanyNoAndDepartmentNoAsync<DepartmentDocumentServiceWrapper>(companyNo, departmentNo);
            return await sessionStorage.GetItemAsync<DepartmentDocumentServiceWrapper>(key);
        }

        public async Task SaveDepartmentDocumentToCacheAsync(DepartmentDocumentServiceWrapper files, int companyNo, int departmentNo)
        {
            string key = await GetCustomerUniqueKeyBasedOnCompanyNoAndDepartmentNoAsync<DepartmentDocumentServiceWrapper>(companyNo, departmentNo);
            await sessionStorage.SetItemAsync(key, files);
        }

        public async Task SaveDepartmentToCacheAsync(DepartmentSearchWrapper department, int companyNo, int departmentNo)
        {
            string key = await GetCustomerUniqueKeyBasedOnCompanyNoAndDepartmentNoAsync<DepartmentSearchWrapper>(companyNo, departmentNo);
            await sessionStorage.SetItemAsync(key, department);
        }

        public async Task SaveDepartmentFacilitiesToCacheAsync(List<DepartmentFact> facilities, int companyNo, int departmentNo)
        {
            string key = await GetCustomerUniqueKeyBasedOnCompanyNoAndDepartmentNoAsync<DepartmentFact>(companyNo, departmentNo);
            await sessionStorage.SetItemAsync(key, facilities);
        }


        /// <summary>
        /// The numbers are joined with an underscore, so company 1 with department 23 ("1_23") and
        /// company 12 with department 3 ("12_3") get keys of their own.
        /// </summary>
        private async Task<string> GetCustomerUniqueKeyBasedOnCompanyNoAndDepartmentNoAsync<T>(int companyNo, int departmentNo)
        {
            string customer = await GetCustomerNameAsync();
            // For customer N, company 4 and department 7, the facilities key is N +
            // "DepartmentFact4_7".
            return customer + typeof(T).Name + companyNo.ToString() + "_" + departmentNo.ToString();
        }
    }
}
