using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.DependencyInjection;

namespace LANBERO.Subscriber.Organisations
{
    /// <summary>
    /// The pages of the organisation modes.
    /// </summary>
    public static class OrganisationPageConventionExtensions
    {
        public static IMvcBuilder AddOrganisationPageConventions(this IServiceCollection services)
        {
            return services.AddRazorPages();
        }

        /// <summary>
        /// The pages are precompiled; nothing is compiled at run time.
        /// </summary>
        public static IMvcBuilder AddOrganisationRuntimeCompilation(this IMvcBuilder builder, IWebHostEnvironment environment)
        {
            return builder;
        }
    }
}
