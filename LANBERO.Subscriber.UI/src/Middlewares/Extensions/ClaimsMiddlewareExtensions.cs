/*
 * Adds one claims middleware to the request pipeline, picked by the subscriber UI mode, and
 * returns the builder so further pipeline calls can be chained on it.
 */
using Microsoft.AspNetCore.Builder;
using LANBERO.Subscriber.Individual.API.Middlewares;
using LANBERO.Subscriber.Organisations.API.Middlewares;
using LANBERO.Subscriber.TieredOrganisations.Middlewares;
namespace LANBERO.Subscriber.UI.Middlewares.Extensions
{
    public static class ClaimsMiddlewareExtensions
    {
        public static IApplicationBuilder UseClaimsMiddleware(this IApplicationBuilder builder, SubscriberUIType subscriberUIType)
        {
            switch (subscriberUIType)
            {
                case SubscriberUIType.Organisation:
                    return builder.UseMiddleware<OrganisationUserClaimsMiddleware>();
                case SubscriberUIType.TieredOrganisation:
                    return builder.UseMiddleware<NTierOrganisationUserClaimsMiddleware>();
                // Basic, and any value outside the enum, falls through to the basic claims
                // middleware.
                default:
                    return builder.UseMiddleware<BasicUserClaimsMiddleware>();
            }
        }
    }
}
