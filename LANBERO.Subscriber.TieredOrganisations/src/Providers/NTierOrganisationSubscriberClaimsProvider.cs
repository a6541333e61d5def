/*
 * Extends the organisation claims provider so tokens for tiered organisation users also carry
 * "parent_org" and "subscriber_type". UserSessionExtension parses these back to decide roles.
 * Other users get only the base claims.
 */
using LANBERO.Subscriber.Individual.API.Contexts;
using LANBERO.Subscriber.Organisations.API.Providers.Services;
using LANBERO.Subscriber.Organisations.SQL.Entities;
using LANBERO.Subscriber.TieredOrganisations.SQL.Entities;

namespace LANBERO.Subscriber.TieredOrganisations.Providers;

/// <summary>
/// An implementation of NTierOrganisationSubscriberClaimsProvider
/// </summary>
public class NTierOrganisationSubscriberClaimsProvider : OrganisationSubscriberClaimsProvider
{
	/// <inheritdoc />
	public override void ProvideClaims(UserTokenClaimsContext claimsContext, UserValidationContext? context = null)
	{
		// The base claims are added before the null check, so base behaviour runs even when
		// claimsContext is null.
		base.ProvideClaims(claimsContext, context);

		if (claimsContext == null)
		{
			return;
		}

		var testUser = context?.User as OrganisationUser;

		if (testUser != null)
		{
			var testOrganisation = testUser.Organisation as NTierOrganisation;

			if (testOrganisation != null)
			{
				// A null ParentCompanyId interpolates to an empty string, which readers of this
				// claim then parse as Guid.Empty.
				claimsContext.ClaimsDictionary.Add("parent_org", $"{testOrganisation?.ParentCompanyId}");
				claimsContext.ClaimsDictionary.Add("subscriber_type", $"{testOrganisation?.SubscriberTypeId}");
			}
		}
	}
}
