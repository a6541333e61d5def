/*
 * An empty marker requirement that CanManageSubscriptionHandler decides.
 */
using Microsoft.AspNetCore.Authorization;

namespace LANBERO.Subscriber.Individual.AuthorizationHandlers.AuthorizationRequirement
{
    public class CanManageSubscriptionRequirement : IAuthorizationRequirement
    {
    }
}
