/*
 * Derives a caller's organisation role and subscription rights from the "subscriber_type" and
 * "parent_org" claims on the current HTTP user, not from the session object the methods extend.
 * The tiered claims provider writes both claims when a token is built.
 */
using LANBERO.Domain.Service.Providers.Http;
using LANBERO.Subscriber.Extensions;

namespace LANBERO.Subscriber.Individual.API;

public static class UserSessionExtension
{
	public static bool IsDataController(this LANBERO.Subscriber.Contexts.UserSessionContext session)
	{
		var orgType = HttpContextProvider.Current?.User.Identity?.GetValue("subscriber_type");

		// If the claim is missing or does not parse, TryParse leaves organisationType at the
		// enum's default (zero) and HasFlag is tested against that value.
		Enum.TryParse(orgType, out TieredOrganisations.Enums.OrganisationTypeId organisationType);

		return organisationType.HasFlag(TieredOrganisations.Enums.OrganisationTypeId.AssetController);
	}

	public static bool IsDataManager(this LANBERO.Subscriber.Contexts.UserSessionContext session)
	{
		var orgType = HttpContextProvider.Current?.User.Identity?.GetValue("subscriber_type");

		Enum.TryParse(orgType, out TieredOrganisations.Enums.OrganisationTypeId organisationType);

		// A data controller always counts as a data manager as well, so either flag grants this
		// role.
		return session.IsDataController() || organisationType.HasFlag(TieredOrganisations.Enums.OrganisationTypeId.AssetManager);
	}

	public static bool CanManageSubscription(this LANBERO.Subscriber.Contexts.UserSessionContext session)
	{
		// A missing, empty or unparseable claim leaves parentOrgId as Guid.Empty. For example, a
		// null ParentCompanyId is written as an empty string, so this returns true. Only a parsed
		// non-empty parent id denies subscription management.
		Guid.TryParse(HttpContextProvider.Current?.User.Identity?.GetValue("parent_org"), out Guid parentOrgId);
		return parentOrgId == Guid.Empty;
	}
}
