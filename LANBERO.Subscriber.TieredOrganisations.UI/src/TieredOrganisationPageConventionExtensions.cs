using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.DependencyInjection;

namespace LANBERO.Subscriber.TieredOrganisations
{
    /// <summary>
    /// Adds the tiered organisation pages and views of this part to the UI.
    /// </summary>
    public static class TieredOrganisationPageConventionExtensions
    {
        /// <summary>
        /// This part is an application part of the UI only in this mode, so its Clients page is
        /// not served in the others.
        /// </summary>
        public static IMvcBuilder AddTieredOrganisationPageConventions(this IServiceCollection services)
        {
            return services
                .AddRazorPages()
                .AddApplicationPart(typeof(TieredOrganisationPageConventionExtensions).Assembly);
        }

        /// <summary>
        /// The views are precompiled; nothing is compiled at run time.
        /// </summary>
        public static IMvcBuilder AddTieredOrganisationRuntimeCompilation(this IMvcBuilder builder, IWebHostEnvironment environment)
        {
            return builder;
        }
    }
}
