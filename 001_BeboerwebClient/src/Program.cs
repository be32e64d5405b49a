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
    /// Debug helper that dumps any object as indented JSON to the browser console.
    /// </summary>
    public static class ConsoleJson
    {
        public static void Write(object n)
        {
            var json = GetPrettyJson(n);
            // Throws NullReferenceException when given null, because GetType is called on the
            // argument.
            var typeName = n.GetType().Name;
            // The background colour is set on the console and not reset afterwards.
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
            builder.RootComponents.Add<App>("app");

            builder.Services.AddBlazoredSessionStorage();
            builder.Services.AddMemoryCache();
            builder.Logging.SetMinimumLevel(LogLevel.Information);

            // BaseAddress always ends with a slash, so relative request paths resolve under the
            // app's base path.
            var host = new Uri(builder.HostEnvironment.BaseAddress);

            // One HttpClient per scope, based at the page's own origin, for every consumer that
            // asks for HttpClient directly (the scoped clients registered below); the typed
            // clients from AddHttpClient get their own instances with the same base address
            // instead.
            builder.Services.AddScoped(sp => new HttpClient { BaseAddress = host});
            
            // Both helpers only add registrations, so their order relative to the lines below does
            // not matter, but everything must be registered before Build().
            AddElteviaHttpClientsToServices(builder);
            AddCacheHandlers(builder);

            // AppDataService is a singleton, so it is shared across the whole browser session and
            // must not depend on scoped services such as the scoped HttpClient or the caches.
            builder.Services.AddSingleton<AppDataService>();
            builder.Services.AddHttpClient<ITargetContentTypeClient, TargetContentTypeClient>(client => client.BaseAddress = host);
            builder.Services.AddScoped<TenantClient>();
            builder.Services.AddScoped<ConsentClient>();
            builder.Services.AddHttpClient<TestClient>(client => client.BaseAddress = host);
            builder.Services.AddHttpClient<FunctionroomClient>(client => client.BaseAddress = host);
            builder.Services.AddHttpClient<EnergyServiceClient>(client => client.BaseAddress = host);
            builder.Services.AddHttpClient<WishlistOfferlistClient>(client => client.BaseAddress = host);
            builder.Services.AddHttpClient<TenanciesClient>(client => client.BaseAddress = host);
            builder.Services.AddHttpClient<DepartmentClient>(client => client.BaseAddress = host);
            builder.Services.AddHttpClient<FormToPdfClient>(client => client.BaseAddress = host);
            builder.Services.AddHttpClient<KeepFokusClient>(client => client.BaseAddress = host);
            builder.Services.AddHttpClient<ITenantSettingsClient, TenantSettingsClient>(client => client.BaseAddress = host);
            builder.Services.AddScoped<HtmlClient>();
            builder.Services.AddScoped<IDownloadFileService, DownloadFileService>();
            builder.Services.AddHttpClient<IEncryptionClient, EncryptionClient>(client => client.BaseAddress = host);
            builder.Services.AddScoped<ICurrentTenantClient, CurrentTenantClient>();

            builder.Services.AddMatToaster(config =>
            {
                config.Position = MatToastPosition.TopCenter;
                // With PreventDuplicates, an identical message shown again while one is still
                // visible is not stacked a second time.
                config.PreventDuplicates = true;
                config.NewestOnTop = true;
                config.ShowCloseButton = true;
                // Durations are in milliseconds: a toast stays 5000 ms (5 s) and fades in and out
                // over 300 ms steps and transitions.
                config.VisibleStateDuration = 5000;
                config.MaximumOpacity = 100;
                config.ShowStepDuration = 300;
                config.ShowTransitionDuration = 300;
                config.HideStepDuration = 300;
                config.HideTransitionDuration = 300;
                config.Class = "custom-mattoaster";
            });

            // Telemetry is set up before Build(); the ApplicationInsightsComponent in App.razor
            // must also be rendered for it to start.
            builder.Services.AddBlazorApplicationInsights(true);


            await builder.Build().RunAsync();
        }

        private static void AddElteviaHttpClientsToServices(WebAssemblyHostBuilder builder)
        {
            // Registered by concrete type, so consumers must inject these classes, not interfaces.
            builder.Services.AddScoped<CaseClient, CaseClient>();
            builder.Services.AddScoped<ActivityClient, ActivityClient>();
            builder.Services.AddScoped<ContentTypeClient, ContentTypeClient>();
            builder.Services.AddScoped<NavigationClient, NavigationClient>();
            builder.Services.AddScoped<FormMetaDataClient, FormMetaDataClient>();
            builder.Services.AddScoped<DocumentLibraryClient, DocumentLibraryClient>();
            builder.Services.AddScoped<SettingClient, SettingClient>(); 
            builder.Services.AddScoped<CaseTextClient, CaseTextClient>();
            builder.Services.AddScoped<CommentClient, CommentClient>();
            builder.Services.AddScoped<ItemClient, ItemClient>(); 
            builder.Services.AddScoped<FileClient, FileClient>();
            builder.Services.AddScoped<ActivityRegistrationClient, ActivityRegistrationClient>();
            builder.Services.AddScoped<FormClient, FormClient>();
            builder.Services.AddScoped<CategoryClient, CategoryClient>();
        } 

        private static void AddCacheHandlers(WebAssemblyHostBuilder builder)
        {
            builder.Services.AddScoped<ISettingCacheFactory, SettingCacheFactory>();
            builder.Services.AddScoped<ICategoryCacheFactory, CategoryCacheFactory>();
            builder.Services.AddScoped<IFunctionRoomCache, FunctionRoomCache>();
            builder.Services.AddScoped<IItemCache, ItemCache>();
            builder.Services.AddScoped<IDepartmentCache, DepartmentCache>();
            builder.Services.AddScoped<IContentTypeCache, ContentTypeCache>();
        }
    }
}
