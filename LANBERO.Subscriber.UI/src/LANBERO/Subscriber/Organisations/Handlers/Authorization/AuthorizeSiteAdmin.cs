/*
 * Grants IsOrganisationAdminRequirement when the session's IsSiteAdmin check passes, so that
 * requirement is met by site admins. A failing check leaves it pending, not failed.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using LANBERO.Subscriber.Extensions;
using LANBERO.Subscriber.Organisations.Handlers.Authorization.Requirements;
using LANBERO.Subscriber.UserSession;

namespace LANBERO.Subscriber.Organisations.Handlers.Authorization
{
    /// <summary>
    /// Passes a caller whose token says site_admin "true".
    /// </summary>
    public class AuthorizeSiteAdmin : AuthorizationHandler<IsOrganisationAdminRequirement>
    {
        protected override Task HandleRequirementAsync(AuthorizationHandlerContext context, IsOrganisationAdminRequirement requirement)
        {
            // The decision comes from the static IdentityUserSession.Context, not from
            // context.User.
            if (IdentityUserSession.Context.IsSiteAdmin())
            {
                context.Succeed(requirement);
            }

            return Task.CompletedTask;
        }
    }
}
