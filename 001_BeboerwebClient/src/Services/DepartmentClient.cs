/*
 * Fetches department data from server handlers under /n/DirectProviders: document types,
 * facilities, department details, board members and documents. Facilities, department details and
 * documents are looked up in IDepartmentCache first. A non-null cached value is returned at once;
 * otherwise the handler is called and its result is saved to the cache before it is returned.
 * GetUserTenantDepartments turns a user's ET_ groups into lookups through GetDepartment.
 * GetDepartmentDocumentsFiltered combines GetDepartmentDocuments with a caller-supplied type list,
 * such as the one from GetDepartmentDocumentTypes, and the current tenant's backend URL to build
 * display-ready file entries.
 */
using Beboerweb.Client.Services.Departments;
using Beboerweb.Client.Services.tenants;
using Beboerweb.Shared.Models.NemLeje;
using Microsoft.Extensions.Options;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;

namespace Beboerweb.Client.Services
{
    public class DepartmentClient
    {
        private readonly HttpClient _client;
        private readonly IDepartmentCache _cache;
        private readonly ICurrentTenantClient _currentTenantClient;

        public DepartmentClient(HttpClient client, IDepartmentCache cache, ICurrentTenantClient currentTenantClient)
        {
            _client = client;
            _cache = cache;
            _currentTenantClient = currentTenantClient;
        }

        /// <summary>
        /// Returns only the document types with a non-empty prettyname, so every type returned here
        /// has a display name for GetDepartmentDocumentsFiltered to copy into PrettyTypeName.
        /// </summary>
        public async Task<List<DepartmentDocumentType>> GetDepartmentDocumentTypes()
        {
            DepartmentDocumentTypeListWrapper typesList = await _client.GetFromJsonAsync<DepartmentDocumentTypeListWrapper>("/n/DirectProviders/documentservice.ashx?gettypes=departments");
            var typeList = typesList.filelists.filelist.Where(t => !string.IsNullOrEmpty(t.prettyname)).ToList();
            return typeList;
        }

        /// <summary>
        /// Get a list of departmentfiles for a given company and department
        /// </summary>
        /// <param name="companyNo">companyNo of the company</param>
        /// <param name="departmentNo">departmentno of the department</param>
        public async Task<List<DepartmentFact>> GetDepartmentFacilities(int companyNo, int departmentNo)
        {
            // A null from the cache means nothing is stored for this company and department pair,
            // so the handler is called instead.
            var cache = await _cache.GetCachedDepartmentFacilitiesAsync(companyNo, departmentNo);
            if(cache != null)
            {
                return cache;
            }
            string url = "/n/Directproviders/searchdepartments.ashx?departmentFacilities=true&companyno=" + companyNo + "&departmentno=" + departmentNo;
            var facilities = await _client.GetFromJsonAsync<List<DepartmentFact>>(url);
            // The fetched list is stored under the same pair before returning, so the next call
            // for that pair can be served from the cache.
            await _cache.SaveDepartmentFacilitiesToCacheAsync(facilities, companyNo, departmentNo);
            return facilities;
            
        }

        /// <summary>
        /// Collects departments from group names shaped ET_&lt;company&gt;_&lt;department&gt;. For
        /// example, "ET_12_3" splits into "ET", "12" and "3" and looks up company 12, department 3.
        /// Groups that don't start with ET_ or have fewer than three parts are ignored, and a group
        /// name that repeats is looked up only once.
        /// </summary>
        public async Task<List<DepartmentShortInfo>> GetUserTenantDepartments(EgUserContainer user)
        {
            List<string> viewedUserGroups = new List<string>();
            List<DepartmentShortInfo> departments = new List<DepartmentShortInfo>();

            char delimiter = Convert.ToChar("_");
            foreach (var userGroup in user.UserGroups)
            {

                if(userGroup.StartsWith("ET_"))//department
                {
                    //split user group into parts
                    var textInParts = userGroup.Split(delimiter);

                    //first part will be ET, second the company no and third the department no
                    if(textInParts.Count() > 2 && !viewedUserGroups.Contains(userGroup))//prevent double up
                    {
                        viewedUserGroups.Add(userGroup);
                        // Convert.ToInt16 throws on parts that aren't numbers or are outside the
                        // short range, and that exception leaves this method; any parts after the
                        // third are ignored.
                        var department = await GetDepartment(Convert.ToInt16(textInParts[1]), Convert.ToInt16(textInParts[2]));
                        // A group the server finds no department for is skipped.
                        if (department != null)
                            departments.Add(department.Department);
                    }
                }


            }

            return departments;
        }

        /// <summary>
        /// Returns the first search result for the pair, or null when the handler's list is empty;
        /// that same first element is what gets handed to the cache.
        /// </summary>
        public async Task<DepartmentSearchWrapper> GetDepartment(int companyNo, int departmentNo)
        {
            DepartmentSearchWrapper cache = await _cache.GetCachedDepartmentAsync(companyNo, departmentNo);
            if (cache != null)
            {
                return cache;
            }

            var url = "/n/Directproviders/searchdepartments.ashx?companyno=" + companyNo + "&departmentno=" + departmentNo;
            var list = await _client.GetFromJsonAsync<List<DepartmentSearchWrapper>>(url);
            await _cache.SaveDepartmentToCacheAsync(list.FirstOrDefault(), companyNo, departmentNo);
            return list.FirstOrDefault();

        }

        /// <summary>
        /// The board list is requested with departmentno fixed at 0 and is never cached, so every
        /// call goes to the server.
        /// </summary>
        public async Task<List<Ixvitra_BoardMembers>> GetCompanyBoard(int companyNo)
        {
            var url = "/n/Directproviders/boardmembers.ashx?companyno=" + companyNo + "&departmentno=0";
            var companyBoard = await _client.GetFromJsonAsync<List<Ixvitra_BoardMembers>>(url);
            return companyBoard;
        }

        /// <summary>
        /// Cache-first like GetDepartment; on a miss the document service is queried with regionNo
        /// fixed at 0 and the result is cached under the company and department pair.
        /// </summary>
        public async Task<DepartmentDocumentServiceWrapper> GetDepartmentDocuments(int companyNo, int departmentNo)
        {
            var cachedDocuments = await _cache.GetCachedDepartmentDocumentsAsync(companyNo, departmentNo);
            if(cachedDocuments != null)
            {
                return cachedDocuments;
            }

            var url = "/n/DirectProviders/documentservice.ashx?companyNo=" + companyNo + "&regionNo=0&departmentNo=" + departmentNo;
            DepartmentDocumentServiceWrapper departmentFiles = await _client.GetFromJsonAsync<DepartmentDocumentServiceWrapper>(url);
            await _cache.SaveDepartmentDocumentToCacheAsync(departmentFiles, companyNo, departmentNo);
            return departmentFiles;
        }

        /// <summary>
        /// Keeps only the documents whose TypeName appears among the names in typeList and maps
        /// each one to a DepartmentDocumentNiceFile with a full path, a date and the type's display
        /// name.
        /// </summary>
        public async Task<List<DepartmentDocumentNiceFile>> GetDepartmentDocumentsFiltered(int companyNo, int departmentNo, List<DepartmentDocumentType> typeList)
        {
            List<DepartmentDocumentNiceFile> newList = new List<DepartmentDocumentNiceFile>();
            var relevantTypes = typeList.Select(t => t.name).ToList();

            // The type filter below writes its result back onto selectedFiles of this returned
            // wrapper, and the loop then reads from that filtered list.
            var files = await GetDepartmentDocuments(companyNo, departmentNo);

            //Only documents that match types
            files.selectedFiles = files.selectedFiles.Where(f => relevantTypes.Contains(f.TypeName)).ToList();
            var info = await _currentTenantClient.GetCurrentTenantAsync();
            string backendUrl = info.NemlejeBackendUrl;
            foreach(var f in files.selectedFiles)
            {
                // The path is backend URL, file path, a slash and the file name concatenated:
                // backend B, Path P and FileName F give B + P + "/" + F.
                DepartmentDocumentNiceFile file = new DepartmentDocumentNiceFile() { Filename = f.FileName, Path = backendUrl + f.Path + "/" + f.FileName };
                // The date from the file name takes precedence; the file's modified date is used
                // only when FileNameDate is null.
                if(f.FileNameDate != null)
                {
                    file.FileDate = f.FileNameDate.Value;
                }
                else
                {
                    file.FileDate = f.FileModifiedDate.Value;
                }
                file.TypeName = f.TypeName;
                // First() finds a match because the filter above kept only files whose TypeName is
                // among typeList's names.
                var type = typeList.Where(t => t.name == f.TypeName).First();
                file.PrettyTypeName = type.prettyname;
                newList.Add(file);
            }
            return newList;
        }
    }
}
