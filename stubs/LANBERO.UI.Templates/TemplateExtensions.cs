// Stand-in for the LANBERO.UI.Templates library (not served by any registry): its templates are not rebuilt; these only let the UI start.
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace LANBERO.UI.Templates;

public static class TemplateExtensions
{
    public static IServiceCollection AddTemplateResources(this IServiceCollection services, IWebHostEnvironment environment, IConfiguration configuration) => services;

    public static IServiceCollection AddTemplateLibrary(this IServiceCollection services, IWebHostEnvironment environment, IConfiguration configuration) => services;
}
