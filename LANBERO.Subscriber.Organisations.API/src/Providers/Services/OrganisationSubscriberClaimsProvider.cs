/*
 * Adds organisation claims to an organisation user's token. Any other user type, or a null claims
 * context, adds nothing.
 */
using LANBERO.Subscriber.Individual.API.Contexts;
using LANBERO.Subscriber.Individual.API.Providers.Services;
using LANBERO.Subscriber.Organisations.SQL.Entities;

namespace LANBERO.Subscriber.Organisations.API.Providers.Services;

public class OrganisationSubscriberClaimsProvider : TokenBuilderClaimsProvider
{
	public override void ProvideClaims(UserTokenClaimsContext claimsContext, UserValidationContext? context = null)
	{
		if (claimsContext is null)
		{
			return;
		}

		if (context?.User is OrganisationUser user)
		{
			claimsContext.ClaimsDictionary.Add("org_id", $"{user.OrganisationId}");
			// Yields "True" or "False", or an empty string when Organisation or ManagementTeam was
			// not loaded. Dictionary Add throws if either key already exists.
			claimsContext.ClaimsDictionary.Add("site_admin", $"{user.Organisation?.ManagementTeam?.AdminUserId.Equals(user.Id)}");
		}
	}
}
