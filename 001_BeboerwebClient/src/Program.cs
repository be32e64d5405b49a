/*
 * Boots the Blazor WebAssembly client and fills its dependency-injection container before the app
 * runs. Main builds the host, mounts the root App component, sets the logging level, takes the
 * page's base address and passes it to AddServices. AddServices registers storage and caching, a
 * shared HttpClient, the API clients (either resolved by the container or built as typed
 * HttpClients pointed at that base address), the cache handlers, the toast notifications and
 * telemetry. ConsoleJson is a separate helper that prints any object to the console as indented
 * JSON.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text.Json;
using System.Threading.Tasks;
using Beboerweb.Client.Cache.ContentTypes;
using Beboerweb.Client.Cache.Factories;
using Beboerweb.Client.Services;
using Beboerweb.Client.Services.DownloadableFiles;
using Beboerweb.Client.Services.externalview;
using Beboerweb.Client.Services.FunctionRooms;
using Beboerweb.Client.Services.Departments;
using Beboerweb.Client.Services.Items;
using Beboerweb.Client.Services.tenants;
using BlazorApplicationInsights;
using MatBlazor;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;
using Blazored.SessionStorage;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace Beboerweb.Client
{
    /// <summary>
    /// Writes an object to the console as indented JSON under a heading naming its runtime type.
    /// </summary>
    public static class ConsoleJson
    {
        public static void Write(object n)
        {
            var json = GetPrettyJson(n);
            // A null argument serializes to "null" in GetPrettyJson but throws here, since GetType
            // needs an instance.
            var typeName = n.GetType().Name;
            // The yellow background is not reset afterwards, so it stays set for later console
            // output too.
            Console.BackgroundColor = ConsoleColor.Yellow;
            Console.WriteLine($"JSON FROM TYPE '{typeName}': \n" + json);
        }

        private static string GetPrettyJson(object n)
        {
            var options = new JsonSerializerOptions { WriteIndented = true };
            return JsonSerializer.Serialize(n, options);
        }
    }

    public class Program
    {
        public static async Task Main(string[] args)
        {
            var builder = WebAssemblyHostBuilder.CreateDefault(args);
            // The selector "app" places the root component into the matching element of the host
            // page.
            builder.RootComponents.Add<App>("app");

            builder.Logging.SetMinimumLevel(LogLevel.Information);
            // BaseAddress is the address the app was served from, so every client given it
            // resolves relative request paths against that origin.
            var host = new Uri(builder.HostEnvironment.BaseAddress);
            AddServices(builder.Services, host);

            // Build has to come after AddServices, because services added once the host is built
            // are not seen by it.
            await builder.Build().RunAsync();
        }

        /// <summary>
        /// Registers every service of the client; the tests call it too.
        /// </summary>
        public static void AddServices(IServiceCollection services, Uri host)
        {
            services.AddBlazoredSessionStorage();
            services.AddMemoryCache();


            // Components that inject HttpClient directly receive this instance, already pointed at
            // the host.
            services.AddScoped(sp => new HttpClient { BaseAddress = host});
            
            AddElteviaHttpClientsToServices(services);
            AddCacheHandlers(services);

            // One AppDataService instance is shared by every consumer for the life of the app.
            services.AddSingleton<AppDataService>();
            // The typed-client registrations get their HttpClient from IHttpClientFactory,
            // configured by the lambda with the host base address.
            services.AddHttpClient<ITargetContentTypeClient, TargetContentTypeClient>(client => client.BaseAddress = host);
            // Plain AddScoped registrations such as this one leave the container to supply their
            // constructor dependencies.
            services.AddScoped<TenantClient>();
            services.AddScoped<ConsentClient>();
            services.AddHttpClient<TestClient>(client => client.BaseAddress = host);
            services.AddHttpClient<FunctionroomClient>(client => client.BaseAddress = host);
            services.AddHttpClient<EnergyServiceClient>(client => client.BaseAddress = host);
            services.AddHttpClient<WishlistOfferlistClient>(client => client.BaseAddress = host);
            services.AddHttpClient<TenanciesClient>(client => client.BaseAddress = host);
            services.AddHttpClient<DepartmentClient>(client => client.BaseAddress = host);
            services.AddHttpClient<FormToPdfClient>(client => client.BaseAddress = host);
            services.AddHttpClient<KeepFokusClient>(client => client.BaseAddress = host);
            services.AddHttpClient<ITenantSettingsClient, TenantSettingsClient>(client => client.BaseAddress = host);
            services.AddScoped<HtmlClient>();
            services.AddScoped<IDownloadFileService, DownloadFileService>();
            services.AddHttpClient<IEncryptionClient, EncryptionClient>(client => client.BaseAddress = host);
            services.AddScoped<ICurrentTenantClient, CurrentTenantClient>();

            // Toasts stay visible for 5000 ms and take 300 ms to show and hide; PreventDuplicates
            // suppresses a toast identical to one already shown.
            services.AddMatToaster(config =>
            {
                config.Position = MatToastPosition.TopCenter;
                config.PreventDuplicates = true;
                config.NewestOnTop = true;
                config.ShowCloseButton = true;
                config.VisibleStateDuration = 5000;
                config.MaximumOpacity = 100;
                config.ShowStepDuration = 300;
                config.ShowTransitionDuration = 300;
                config.HideStepDuration = 300;
                config.HideTransitionDuration = 300;
                config.Class = "custom-mattoaster";
            });

            services.AddBlazorApplicationInsights(true);
        }

        /// <summary>
        /// Each client is registered under its own concrete type, so consumers inject the class
        /// itself rather than an interface.
        /// </summary>
        private static void AddElteviaHttpClientsToServices(IServiceCollection services)
        {
            services.AddScoped<CaseClient, CaseClient>();
            services.AddScoped<ActivityClient, ActivityClient>();
            services.AddScoped<ContentTypeClient, ContentTypeClient>();
            services.AddScoped<NavigationClient, NavigationClient>();
            services.AddScoped<FormMetaDataClient, FormMetaDataClient>();
            services.AddScoped<DocumentLibraryClient, DocumentLibraryClient>();
            services.AddScoped<SettingClient, SettingClient>(); 
            services.AddScoped<CaseTextClient, CaseTextClient>();
            services.AddScoped<CommentClient, CommentClient>();
            services.AddScoped<ItemClient, ItemClient>(); 
            services.AddScoped<FileClient, FileClient>();
            services.AddScoped<ActivityRegistrationClient, ActivityRegistrationClient>();
            services.AddScoped<FormClient, FormClient>();
            services.AddScoped<CategoryClient, CategoryClient>();
        } 

        /// <summary>
        /// Unlike the clients above, the cache handlers are registered by interface, so consumers
        /// depend on ICategoryCacheFactory and similar abstractions.
        /// </summary>
        private static void AddCacheHandlers(IServiceCollection services)
        {
            services.AddScoped<ISettingCacheFactory, SettingCacheFactory>();
            services.AddScoped<ICategoryCacheFactory, CategoryCacheFactory>();
            services.AddScoped<IFunctionRoomCache, FunctionRoomCache>();
            services.AddScoped<IItemCache, ItemCache>();
            services.AddScoped<IDepartmentCache, DepartmentCache>();
            services.AddScoped<IContentTypeCache, ContentTypeCache>();
        }
    }
}
