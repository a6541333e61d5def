/*
 * Registers one claims middleware in the request pipeline, chosen by the subscriber API type, and
 * returns the builder so further registrations can chain.
 */
using Microsoft.AspNetCore.Builder;
using LANBERO.Subscriber.Individual.API.Middlewares;
using LANBERO.Subscriber.Organisations.API.Middlewares;
using LANBERO.Subscriber.TieredOrganisations.Middlewares;

namespace LANBERO.Subscriber.API.Middlewares.Extensions;

public static class ClaimsMiddlewareExtensions
{
    public static IApplicationBuilder UseClaimsMiddleware(this IApplicationBuilder builder, SubscriberAPIType subscriberAPIType)
    {
        switch (subscriberAPIType)
        {
            case SubscriberAPIType.Organisation:
                return builder.UseMiddleware<OrganisationUserClaimsMiddleware>();
            case SubscriberAPIType.TieredOrganisation:
                return builder.UseMiddleware<NTierOrganisationUserClaimsMiddleware>();
            // Basic, and any value outside the named members, falls through to the basic claims
            // middleware.
            default:
                return builder.UseMiddleware<BasicUserClaimsMiddleware>();

        }
    }
}
