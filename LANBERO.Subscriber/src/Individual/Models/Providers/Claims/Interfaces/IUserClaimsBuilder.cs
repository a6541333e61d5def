/*
 * Produces the claims that the claims transformation adds to the cloned principal.
 */
using System.Security.Claims;

namespace LANBERO.Subscriber.Individual.Models.Providers.Claims.Interfaces
{
	public interface IUserClaimsBuilder
	{
		Task<IList<Claim>> PopulateClaimsPrincipal(ClaimsPrincipal principal);
    }
}
