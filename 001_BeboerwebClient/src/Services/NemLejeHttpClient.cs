/*
 * Base for clients that send requests through HttpClientInterceptor with "n/" put in front of
 * every non-null request URI.
 */
using System.Net.Http;

namespace Beboerweb.Client.Services
{
    public class NemLejeHttpClient : HttpClientInterceptor
    {

        private readonly string middlewareExtension = "n/";

        public NemLejeHttpClient(HttpClient client) : base(client)
        {
        }
        protected override void OnHttpMethodWithRequestUriEnter(ref string requestUri)
        {
            // For example, "rooms" becomes "n/rooms", and null is passed on unchanged.
            if (requestUri != null) requestUri = middlewareExtension + requestUri;
        }
    }

}
