/*
 * Contract for caching a department's search result, facilities and documents, each found by
 * company number plus department number. Each getter pairs with a save that takes the same two
 * numbers.
 */
using Beboerweb.Shared.Models.NemLeje;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Beboerweb.Client.Services.Departments
{
    public interface IDepartmentCache
    {
        Task<DepartmentSearchWrapper> GetCachedDepartmentAsync(int companyNo, int departmentNo);
        Task<List<DepartmentFact>> GetCachedDepartmentFacilitiesAsync(int companyNo, int departmentNo);
        Task SaveDepartmentToCacheAsync(DepartmentSearchWrapper list, int companyNo, int departmentNo);
        Task SaveDepartmentFacilitiesToCacheAsync(List<DepartmentFact> facilities, int companyNo, int departmentNo);
        Task<DepartmentDocumentServiceWrapper> GetCachedDepartmentDocumentsAsync(int companyNo, int departmentNo);
        Task SaveDepartmentDocumentToCacheAsync(DepartmentDocumentServiceWrapper files, int companyNo, int departmentNo);
    }

}
