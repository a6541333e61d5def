/*
 * Service collection and pipeline extensions that switch the organisation user limit check on or
 * off. The validation service is registered per request scope, and the middleware is added to the
 * pipeline.
 */
using LANBERO.Domain.Service.Extensions;
using LANBERO.Subscriber.Organisations.API.Middlewares;
using LANBERO.Subscriber.Organisations.API.Validators;

namespace LANBERO.Subscriber.Organisations.API
{
    public static class ServiceExtensions
    {
        public static void AddOrganisationUserLimits(this IServiceCollection services)
        {
            services.AddScoped<UserLimitValidationService>();
        }

        /// <summary>
        /// Undoes AddOrganisationUserLimits by taking the validation service registration out of
        /// the collection.
        /// </summary>
        public static void RemoveOrganisationUserLimits(this IServiceCollection services)
        {
            services.Remove<UserLimitValidationService>();
        }


        /// <summary>
        /// The middleware is added where this is called in the pipeline, so its position relative
        /// to other middleware matters.
        /// </summary>
        public static IApplicationBuilder UseOrganisationUserLimits(this IApplicationBuilder builder)
        {
            return builder.UseMiddleware<UserLimitMiddleware>();
        }  
    }
}
