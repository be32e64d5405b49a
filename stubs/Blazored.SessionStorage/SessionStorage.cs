// Stand-in for the Blazored.SessionStorage package (not served by the registry), written from the
// client's uses: values are kept as JSON in the browser's sessionStorage through IJSRuntime.
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.JSInterop;

namespace Blazored.SessionStorage
{
    /// <summary>
    /// Only four members: the package's interface also has key and length lookups,
    /// GetItemAsStringAsync and the Changing and Changed events, none of which this stub offers.
    /// </summary>
    public interface ISessionStorageService
    {
        Task<T> GetItemAsync<T>(string key);
        Task SetItemAsync<T>(string key, T data);
        Task RemoveItemAsync(string key);
        Task ClearAsync();
    }

    public class SessionStorageService : ISessionStorageService
    {
        private readonly IJSRuntime js;

        public SessionStorageService(IJSRuntime js)
        {
            this.js = js;
        }

        public async Task<T> GetItemAsync<T>(string key)
        {
            var json = await js.InvokeAsync<string>("sessionStorage.getItem", key);
            return string.IsNullOrEmpty(json) ? default : JsonSerializer.Deserialize<T>(json, JsonSerializerOptions.Web);
        }

        public async Task SetItemAsync<T>(string key, T data)
        {
            await js.InvokeVoidAsync("sessionStorage.setItem", key, JsonSerializer.Serialize(data, JsonSerializerOptions.Web));
        }

        public async Task RemoveItemAsync(string key)
        {
            await js.InvokeVoidAsync("sessionStorage.removeItem", key);
        }

        public async Task ClearAsync()
        {
            await js.InvokeVoidAsync("sessionStorage.clear");
        }
    }

    public static class SessionStorageServiceCollectionExtensions
    {
        public static IServiceCollection AddBlazoredSessionStorage(this IServiceCollection services)
        {
            return services.AddScoped<ISessionStorageService, SessionStorageService>();
        }
    }
}
