/*
 * Posts an object serialized to JSON to "/externalview/{directory}/{file}" and returns the
 * response body as a MarkupString, which Blazor renders as raw HTML. Any failure is logged, and
 * empty markup is returned instead.
 */
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;

namespace Beboerweb.Client.Services.externalview
{
    public class HtmlClient
    {
        private readonly HttpClient client;
        private readonly ILogger<HtmlClient> logger;

        public HtmlClient(HttpClient client, ILogger<HtmlClient> logger)
        {
            this.client = client;
            this.logger = logger;
        }

        public async Task<MarkupString> GetHtmlAsync(string itemDirectory, string htmlFileName, object data)
        {
            var html = "";
            try
            {
                // StringContent without a media type is sent as text/plain, not application/json.
                var content = new StringContent(Newtonsoft.Json.JsonConvert.SerializeObject(data));

                // Both names are inserted into the path as given, e.g. "news" and "item.html" post
                // to "/externalview/news/item.html".
                var result = await client.PostAsync("/externalview/" + itemDirectory + "/" + htmlFileName, content);

                // A non-success status throws here and goes to the catch, so html stays empty.
                result.EnsureSuccessStatusCode();
                html = await result.Content.ReadAsStringAsync();
                
            }
            catch (Exception ex)
            {
                logger.LogError(ex.Message);
            }

            return new MarkupString(html);
        }
    }
}
