/*
 * Grants CanManageSubscriptionRequirement when the current session's CanManageSubscription check
 * passes. A failing check neither succeeds nor fails the context, so another handler of the same
 * requirement could still grant it.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using LANBERO.Subscriber.Individual.AuthorizationHandlers.AuthorizationRequirement;
using LANBERO.Subscriber.TieredOrganisations.Extensions;
using LANBERO.Subscriber.UserSession;

namespace LANBERO.Subscriber.Individual.AuthorizationHandlers
{
    /// <summary>
    /// Passes a caller whose organisation has no parent: a client's subscription is its parent's.
    /// </summary>
    public class CanManageSubscriptionHandler : AuthorizationHandler<CanManageSubscriptionRequirement>
    {
        protected override Task HandleRequirementAsync(AuthorizationHandlerContext context, CanManageSubscriptionRequirement requirement)
        {
            // The decision comes from the static IdentityUserSession.Context, not from
            // context.User.
            if (IdentityUserSession.Context.CanManageSubscription())
            {
                context.Succeed(requirement);
            }

            // The check is synchronous, so an already completed task is returned.
            return Task.CompletedTask;
        }
    }
}
