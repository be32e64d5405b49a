using Beboerweb.Client.Cache.ContentTypes;
using Beboerweb.Client.Services;
using Beboerweb.Shared.Models.Eltevia;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace Beboerweb.Client.Services
{
    /// <summary>
    /// Client for content types, with results cached per list name.
    /// </summary>
    public class ContentTypeClient : ElteviaHttpClient
    {
        private readonly ILogger<ContentTypeClient> _logger;
        private readonly IContentTypeCache _cache;
        private readonly string baseAdressExtension = "contenttype";

        public ContentTypeClient(
            HttpClient client,
            ILogger<ContentTypeClient> logger,
            IContentTypeCache cache
        ) :
            base(client)
        {
            _logger = logger;
            _cache = cache;
        }

        public async Task<List<ContentType>> GetContentTypesAsync(string list)
        {
            var cachedContentTypes = await _cache.GetContentTypesFromCacheAsync(list);

            // A null from the cache means a miss, so an empty cached list still counts as a hit.
            if (cachedContentTypes != null)
            {
                return cachedContentTypes;
            }

            // Else initialize a list for contentTypes
            List<ContentType> contentTypes = new List<ContentType>();

            try
            {
                // The second url query argument is called dynamicOnly,
                // if true the server should return only records that are eligble 
                // for what the client side is expecting. Default is false by design.
                contentTypes = await GetFromJsonAsync<List<ContentType>>($"getcontenttypes/{list}/false");
                // Only a successful fetch is cached; a failed one returns an empty list and the
                // next call tries the server again.
                await _cache.SaveContentTypesToCacheAsync(contentTypes, list);
            }
            catch (Exception e)
            {
                _logger.LogError(e.Message.ToString());
            }

            return contentTypes;
        }

        protected override void OnHttpMethodEnter()
        {
            SetBaseAdressExtension(baseAdressExtension);
        }
    }
}
