// Stand-in for the LANBERO.Subscriptions.UI library (not served by any registry): its pages are not rebuilt; this only lets the UI start.
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace LANBERO.Subscriptions.UI;

public static class SubscriptionUIExtensions
{
    public static IServiceCollection RegisterSubscriptionUI(this IServiceCollection services, IWebHostEnvironment environment, IConfiguration configuration)
    {
        services.AddRazorPages();
        return services;
    }

    public static IApplicationBuilder ConfigureSubscriptionApplication(this IApplicationBuilder app) => app;
}
