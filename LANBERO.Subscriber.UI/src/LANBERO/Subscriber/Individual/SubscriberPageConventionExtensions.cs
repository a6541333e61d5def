using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.DependencyInjection;

namespace LANBERO.Subscriber.Individual
{
    /// <summary>
    /// The pages every mode serves.
    /// </summary>
    public static class SubscriberPageConventionExtensions
    {
        public static IMvcBuilder AddSubscriberPageConventions(this IServiceCollection services)
        {
            return services.AddRazorPages();
        }

        /// <summary>
        /// The pages are precompiled; nothing is compiled at run time.
        /// </summary>
        public static IMvcBuilder AddBasicRuntimeCompilation(this IMvcBuilder builder, IWebHostEnvironment environment)
        {
            return builder;
        }
    }
}
