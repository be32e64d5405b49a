// Test helper: hosts the stand-in server in-process and renders the client's components with the
// services that the client's own Program.AddServices registers, their HTTP going to the stand-in.
// The browser's sessionStorage and cookies are kept in memory for the JavaScript calls the client makes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Beboerweb.Client.Services;
using Bunit;
using MatBlazor;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.AspNetCore.Mvc.Testing.Handlers;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Http;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Beboerweb.Tests
{
    /// <summary>
    /// Base for the client tests: each test instance gets its own in-process server, cookie jar,
    /// session storage and browser cookies, so no state carries from one test to the next. The
    /// server is disposed together with the bUnit context.
    /// </summary>
    public abstract class ClientTest : BunitContext
    {
        /// <summary>
        /// Base address for every HttpClient the client builds; requests never leave the process
        /// because the handlers from Handler() end in the test server.
        /// </summary>
        protected static readonly Uri Host = new Uri("http://localhost/");
        /// <summary>
        /// WebApplicationFactory starts the server on first use of Server or Services, so it comes
        /// up at the first request or Store access.
        /// </summary>
        protected readonly WebApplicationFactory<global::Program> Server = new WebApplicationFactory<global::Program>();
        /// <summary>
        /// Shared by every handler chain from Handler(), so a cookie set in one client's response
        /// is sent with every client's later requests.
        /// </summary>
        protected readonly CookieContainer Cookies = new CookieContainer();
        /// <summary>
        /// Read and written by Browser&lt;T&gt;; tests clear it to drop the client-side login state
        /// before logging in as someone else.
        /// </summary>
        protected readonly Dictionary<string, string> SessionStorage = new Dictionary<string, string>();
        protected readonly Dictionary<string, string> BrowserCookies = new Dictionary<string, string>();

        protected ClientTest()
        {
            // Loose mode returns default values for JS calls nobody planned for instead of
            // failing; only the Browser identifiers and calls set up with Setup return data.
            JSInterop.Mode = JSRuntimeMode.Loose;
            // One handler per result type the client asks for, since a handler answers only
            // invocations expecting its T; both share the same in-memory stores.
            JSInterop.AddInvocationHandler(new Browser<string>(this));
            JSInterop.AddInvocationHandler(new Browser<object>(this));
            // Registers the client's own services with Host as base address, so components get the
            // same wiring as in the browser.
            Beboerweb.Client.Program.AddServices(Services, Host);
            // Registered after AddServices, so this HttpClient is the one resolved (the last
            // registration wins) and it sends through Handler().
            Services.AddScoped(sp => new HttpClient(Handler()) { BaseAddress = Host });
            // Applies to every named and typed client from IHttpClientFactory, giving each a fresh
            // Handler() as primary handler; handlers a test adds for one name, such as Recorder,
            // run in front of it.
            Services.ConfigureAll<HttpClientFactoryOptions>(o => o.HttpMessageHandlerBuilderActions.Add(b => b.PrimaryHandler = Handler()));
        }

        /// <summary>
        /// The chain runs outermost first: AnsweredAtOnce, then the handler that attaches and
        /// stores Cookies, then the test server's handler; each call builds a new chain.
        /// </summary>
        protected HttpMessageHandler Handler() => new AnsweredAtOnce(new CookieContainerHandler(Cookies) { InnerHandler = Server.Server.CreateHandler() });

        protected T Get<T>() => Services.GetRequiredService<T>();

        /// <summary>
        /// Resolved from the server's own container, so tests can inspect or change the data the
        /// client reads over HTTP.
        /// </summary>
        protected Beboerweb.StandInServer.Store Store => Server.Services.GetRequiredService<Beboerweb.StandInServer.Store>();

        protected IEnumerable<MatToast> Toasts => Get<IMatToaster>().Toasts;

        /// <summary>
        /// Logs in through the client's own TenantClient, so whatever login state the client keeps
        /// ends up in the in-memory stores just as after a real login.
        /// </summary>
        protected Task<Beboerweb.Shared.Models.NemLeje.EgUserContainer> LoginAsync(string user = "tenant@example.com", string password = "Test1234!")
            => Get<TenantClient>().LoginAsync(user, password, false);

        /// <summary>Renders a page with the Danish texts loaded (the table is shared by all tests).</summary>
        protected async Task<IRenderedComponent<T>> Open<T>(Action<ComponentParameterCollectionBuilder<T>> parameters = null) where T : Beboerweb.Client.Custom_Components.Language.LanguageSettingsComponent
        {
            // An empty builder is used when no parameters are given.
            var page = Render<T>(parameters ?? (_ => { }));
            // Runs on the renderer's dispatcher because SetLanguageAsync changes component state;
            // it loads the texts through the same session storage and HttpClient the page uses.
            await page.InvokeAsync(() => page.Instance.SetLanguageAsync(Beboerweb.Shared.Translations.Languages.Language.DA, Get<Blazored.SessionStorage.ISessionStorageService>(), Get<HttpClient>()));
            return page;
        }

        protected override void Dispose(bool disposing)
        {
            // The context and its components are disposed first, so no component is left to call a
            // server that is already gone.
            base.Dispose(disposing);
            if (disposing) Server.Dispose();
        }

        /// <summary>Notes each request URL.</summary>
        protected class Recorder : DelegatingHandler
        {
            /// <summary>
            /// Owned by the test, which reads it afterwards; adds are locked because AnsweredAtOnce
            /// sends on pool threads.
            /// </summary>
            private readonly List<string> urls;

            public Recorder(List<string> urls)
            {
                this.urls = urls;
            }

            protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, System.Threading.CancellationToken cancellationToken)
            {
                // Only the path and query are kept, so assertions do not depend on Host.
                lock (urls) urls.Add(request.RequestUri.PathAndQuery);
                return base.SendAsync(request, cancellationToken);
            }
        }

        /// <summary>
        /// Answers each request before returning. In the browser the client has one thread, so the
        /// pages' continuations after ConfigureAwait(false) stay on it and may render; here that
        /// keeps them on the renderer's thread.
        /// </summary>
        private class AnsweredAtOnce : DelegatingHandler
        {
            public AnsweredAtOnce(HttpMessageHandler inner) : base(inner) { }

            /// <summary>
            /// The inner send runs under Task.Run and is waited for, then handed back as an already
            /// completed task, so the caller's await continues at once on its own thread. Running
            /// it off that thread keeps the blocking wait from deadlocking on the renderer's
            /// context.
            /// </summary>
            protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, System.Threading.CancellationToken cancellationToken)
                => Task.FromResult(Task.Run(async () =>
                {
                    var response = await base.SendAsync(request, cancellationToken);
                    // Reads the whole body before returning, so the page's later content reads
                    // need no further waiting.
                    await response.Content.LoadIntoBufferAsync();
                    return response;
                }).GetAwaiter().GetResult());
        }

        /// <summary>
        /// Answers the page's sessionStorage and cookie calls from memory, as a browser would.
        /// </summary>
        private class Browser<T> : JSRuntimeInvocationHandlerBase<T>
        {
            /// <summary>
            /// These identifiers, and no others, are answered from memory; every other call falls
            /// through to loose mode or to a Setup.
            /// </summary>
            private static readonly string[] Handled = { "sessionStorage.getItem", "sessionStorage.setItem", "sessionStorage.removeItem", "sessionStorage.clear", "blazorExtensions.ReadCookie", "blazorExtensions.WriteCookie", "blazorExtensions.DeleteCookie" };
            private readonly ClientTest test;

            /// <summary>
            /// The matcher limits this handler to the identifiers in Handled.
            /// </summary>
            public Browser(ClientTest test) : base(i => Handled.Contains(i.Identifier), false)
            {
                this.test = test;
            }

            protected override Task<T> HandleAsync(JSRuntimeInvocation invocation)
            {
                var a = invocation.Arguments;
                string result = null;
                switch (invocation.Identifier)
                {
                    // A missing key leaves result null, which is what a browser's getItem returns.
                    case "sessionStorage.getItem": test.SessionStorage.TryGetValue((string)a[0], out result); break;
                    case "sessionStorage.setItem": test.SessionStorage[(string)a[0]] = (string)a[1]; break;
                    case "sessionStorage.removeItem": test.SessionStorage.Remove((string)a[0]); break;
                    case "sessionStorage.clear": test.SessionStorage.Clear(); break;
                    // A missing cookie reads as an empty string.
                    case "blazorExtensions.ReadCookie": result = test.BrowserCookies.GetValueOrDefault((string)a[0], ""); break;
                    // The value is stored through ToString because the argument may not be a
                    // string; a null value stays null.
                    case "blazorExtensions.WriteCookie": test.BrowserCookies[(string)a[0]] = a[1]?.ToString(); break;
                    case "blazorExtensions.DeleteCookie": test.BrowserCookies.Remove((string)a[0]); break;
                }
                // The cast goes through object so the same string result fits both T = string and
                // T = object; the write and remove calls answer null.
                return Task.FromResult((T)(object)result);
            }
        }
    }
}
