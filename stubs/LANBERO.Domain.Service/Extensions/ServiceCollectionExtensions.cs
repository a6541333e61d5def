// Stand-in for the LANBERO.Domain.Service library (not served by any registry): removes the registrations of one service type.
namespace LANBERO.Domain.Service.Extensions;

public static class ServiceCollectionExtensions
{
    public static IServiceCollection Remove<T>(this IServiceCollection services)
    {
        foreach (var descriptor in services.Where(x => x.ServiceType == typeof(T)).ToList())
        {
            services.Remove(descriptor);
        }

        return services;
    }
}
