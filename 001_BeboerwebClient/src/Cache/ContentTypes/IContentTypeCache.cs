/*
 * Contract for storing and reading content-type lists by list name. ContentTypeCache implements it
 * over session storage.
 */
using Beboerweb.Shared.Models.Eltevia;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Beboerweb.Client.Cache.ContentTypes
{
    public interface IContentTypeCache
    {
        public Task<List<ContentType>> GetContentTypesFromCacheAsync(string list);
        public  Task SaveContentTypesToCacheAsync(List<ContentType> contentTypes, string list); 
    }
}
