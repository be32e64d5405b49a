// Stand-in for the BlazorApplicationInsights package (not served by the registry). Telemetry is an
// outside service: the component renders nothing and the registration adds nothing the client calls.
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;

namespace BlazorApplicationInsights
{
    public class ApplicationInsightsComponent : ComponentBase
    {
    }

    public static class ApplicationInsightsServiceCollectionExtensions
    {
        public static IServiceCollection AddBlazorApplicationInsights(this IServiceCollection services, bool addILoggerProvider = true)
        {
            return services;
        }
    }
}
