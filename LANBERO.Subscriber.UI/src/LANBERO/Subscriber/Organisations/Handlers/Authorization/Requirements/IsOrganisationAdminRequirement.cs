/*
 * An empty marker requirement that AuthorizeSiteAdmin grants when IsSiteAdmin passes.
 */
using Microsoft.AspNetCore.Authorization;

namespace LANBERO.Subscriber.Organisations.Handlers.Authorization.Requirements
{
    public class IsOrganisationAdminRequirement : IAuthorizationRequirement
    {
    }
}
