/*
 * Derives the current user's organisation role and subscription rights from claims on the identity
 * in HttpContextProvider.Current, not from the session they extend. The session argument is used
 * only to chain IsDataManager to IsDataController. Each call re-reads and re-parses the claim.
 */
using System;
using LANBERO.Domain.Service.Providers.Http;
using LANBERO.Subscriber.Contexts;
using LANBERO.Subscriber.Extensions;
using LANBERO.Subscriber.TieredOrganisations.Enums;

namespace LANBERO.Subscriber.TieredOrganisations.Extensions
{
    public static class UserSessionExtension
    {
        public static bool IsDataController(this UserSessionContext session)
        {
            // A missing or unparsable claim leaves role as None (0), so the result is false; a
            // numeric claim such as "5" parses to AssetController|AssetOwner and gives true.
            Enum.TryParse(HttpContextProvider.Current.User.Identity?.GetValue("subscriber_type"), out OrganisationTypeId role);

            return role.HasFlag(OrganisationTypeId.AssetController);
        }

        public static bool IsDataManager(this UserSessionContext session)
        {
            Enum.TryParse(HttpContextProvider.Current.User.Identity?.GetValue("subscriber_type"), out OrganisationTypeId role);

            // A controller also counts as a manager, so a claim of 4 returns true without the
            // AssetManager bit.
            return session.IsDataController() || role.HasFlag(OrganisationTypeId.AssetManager);
        }

        public static bool CanManageSubscription(this UserSessionContext session)
        {
            // A missing or unparsable parent_org leaves parentId as Guid.Empty, so such users are
            // treated like top-level ones and can manage the subscription.
            Guid.TryParse(HttpContextProvider.Current.User.Identity?.GetValue("parent_org"), out Guid parentId);

            return parentId.Equals(Guid.Empty);
        }

        public static OrganisationTypeId OrgType(this UserSessionContext session)
        {
            // Returns None when the claim is absent or does not parse.
            Enum.TryParse(HttpContextProvider.Current.User.Identity?.GetValue("subscriber_type"), out OrganisationTypeId organisationTypeId);

            return organisationTypeId;
        }
    }
}
