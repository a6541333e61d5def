/*
 * An empty marker requirement that AuthorizeOwner grants to site owners.
 */
using Microsoft.AspNetCore.Authorization;

namespace LANBERO.Subscriber.Individual.Handlers.Authorization.Requirements
{
    public class IsOwnerRequirement : IAuthorizationRequirement
    {
    }
}
