/*
 * Defines an authorization requirement that carries no stored state and reads its flag from the
 * current identity session.
 */
using LANBERO.Subscriber.TieredOrganisations.Extensions;
using LANBERO.Subscriber.UserSession;
using Microsoft.AspNetCore.Authorization;

namespace LANBERO.Subscriber.TieredOrganisations.AuthorizationHandlers.AuthorizationRequirement
{
    public class CanManageClientsRequirement : IAuthorizationRequirement
    {
        /// <summary>
        /// True when the session user is a data manager or data controller, and re-evaluated on
        /// each read.
        /// </summary>
        public bool CanManageClient => 
            IdentityUserSession.Context.IsDataManager() || IdentityUserSession.Context.IsDataController();
    }
}
