/*
 * Grants IsOwnerRequirement when the current session's IsSiteOwner check passes. Otherwise the
 * requirement stays pending rather than failed.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using LANBERO.Subscriber.Extensions;
using LANBERO.Subscriber.Individual.Handlers.Authorization.Requirements;
using LANBERO.Subscriber.UserSession;

namespace LANBERO.Subscriber.Individual.Handlers.Authorization
{
    /// <summary>
    /// Passes the site owner: a caller with the OWNER role.
    /// </summary>
    public class AuthorizeOwner : AuthorizationHandler<IsOwnerRequirement>
    {
        protected override Task HandleRequirementAsync(AuthorizationHandlerContext context, IsOwnerRequirement requirement)
        {
            // The check reads the static IdentityUserSession.Context, not context.User.
            if (IdentityUserSession.Context.IsSiteOwner())
            {
                context.Succeed(requirement);
            }

            return Task.CompletedTask;
        }
    }
}
