/*
 * Wraps an HttpClient and offers protected versions of its common request methods so that
 * subclasses can adjust each request. Every wrapper first calls OnHttpMethodEnter, which
 * subclasses use to set a base-address extension, then OnHttpMethodWithRequestUriEnter, which can
 * rewrite the URI. Only then does it pass the call to the wrapped client. The hooks run
 * synchronously before the request task is created.
 */
using Beboerweb.Shared.Extensions;
using System;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace Beboerweb.Client.Services
{
    public class HttpClientInterceptor
    {
        private readonly HttpClient client;

        public HttpClientInterceptor(HttpClient client)
        {
            this.client = client;
        }

        //DO CONFIGURATION OF URL AND EXTENSION HERE
        protected virtual void OnHttpMethodEnter() { }
        /// <summary>
        /// The ref parameter lets an override replace the URI string that the wrapper then sends.
        /// </summary>
        protected virtual void OnHttpMethodWithRequestUriEnter(ref string requestUri) { }

         /// <summary>
         /// Passes the call to the SetBaseAdressExtension extension method on HttpClient from
         /// Beboerweb.Shared.Extensions.
         /// </summary>
         protected void SetBaseAdressExtension(string extension)
        {
            client.SetBaseAdressExtension(extension);
        }

        //EXTENDING CLIENT HTTP METHODS
        protected Task<TValue> GetFromJsonAsync<TValue>(string requestUri, CancellationToken cancellationToken = default)
        {
            OnHttpMethodEnter();
            OnHttpMethodWithRequestUriEnter(ref requestUri);

            // By this point requestUri holds any prefix added by the URI hook.
            return client.GetFromJsonAsync<TValue>(requestUri, cancellationToken);
        }

        protected Task<HttpResponseMessage> PostAsJsonAsync<TValue>(string requestUri, TValue value, JsonSerializerOptions options = null, CancellationToken cancellationToken = default)
        {
            OnHttpMethodEnter();
            OnHttpMethodWithRequestUriEnter(ref requestUri);

            return client.PostAsJsonAsync(requestUri, value, options, cancellationToken);
        }
        protected Task<HttpResponseMessage> GetAsync(string requestUri)
        {
            OnHttpMethodEnter();
            OnHttpMethodWithRequestUriEnter(ref requestUri);

            return client.GetAsync(requestUri);
        }

        protected Task<string> GetStringAsync(string requestUri)
        {
            OnHttpMethodEnter();

            OnHttpMethodWithRequestUriEnter(ref requestUri);

            return client.GetStringAsync(requestUri);
        }

        protected Task<HttpResponseMessage> PostAsync(string requestUri, HttpContent content)
        {
            OnHttpMethodEnter();
            OnHttpMethodWithRequestUriEnter(ref requestUri);
            // Prints the URI after the hook has rewritten it, just before sending.
            Console.WriteLine(requestUri);
            return client.PostAsync(requestUri, content);
        }
    }
}
