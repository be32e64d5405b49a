/*
 * Base for middleware clients that send requests through HttpClientInterceptor and put "api/" in
 * front of each non-null request URI.
 */
using System.Net.Http;

namespace Beboerweb.Client.Services
{
    public abstract class ElteviaHttpClient : HttpClientInterceptor
    {
        private string middlewareExtension = "api/";

     

        public ElteviaHttpClient(HttpClient client) : base(client)
        {
        }

        protected override void OnHttpMethodWithRequestUriEnter(ref string requestUri)
        {
            // A null URI is passed on unchanged, while "getsettings" becomes "api/getsettings".
            if(requestUri != null) requestUri = middlewareExtension + requestUri;
        }
    }
}
