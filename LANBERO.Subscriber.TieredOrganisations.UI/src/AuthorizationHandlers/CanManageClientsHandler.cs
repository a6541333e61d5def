/*
 * Decides the client-management requirement from the requirement's session-based flag rather than
 * the context's claims, and redirects refused HTTP requests to the dashboard.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using LANBERO.Subscriber.TieredOrganisations.AuthorizationHandlers.AuthorizationRequirement;
using Microsoft.AspNetCore.Http;


namespace LANBERO.Subscriber.TieredOrganisations.AuthorizationHandlers
{
    public class CanManageClientsHandler : AuthorizationHandler<CanManageClientsRequirement>
    {
        protected override Task HandleRequirementAsync(AuthorizationHandlerContext context,
                                                       CanManageClientsRequirement requirement)
        {
            // When the flag is false and the resource is not an HttpContext, neither Succeed nor
            // Fail is called, so the requirement stays unmet.
            if (requirement.CanManageClient)
            {
                context.Succeed(requirement);
            }else if(context.Resource is HttpContext httpContext)
            {
                httpContext.Response.Redirect("/dashboard");
                // Fail makes the whole authorization fail, even if other handlers succeed.
                context.Fail();
            }
           
            return Task.CompletedTask;
        }
    }
}
