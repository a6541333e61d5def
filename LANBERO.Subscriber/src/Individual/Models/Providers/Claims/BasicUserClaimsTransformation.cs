/*
 * Rebuilds a principal's claims on each transformation: it removes every role claim from the
 * incoming identity, then returns a clone whose identity also gets the claims produced by the
 * injected builder. Role claims in the result therefore come only from the builder, not from the
 * incoming claims.
 */
using Microsoft.AspNetCore.Authentication;
using System.Security.Claims;
using LANBERO.Subscriber.Individual.Models.Providers.Claims.Interfaces;

namespace LANBERO.Subscriber.Individual.Models.Providers.Claims
{
	public class BasicUserClaimsTransformation : IClaimsTransformation
	{
		private readonly IUserClaimsBuilder userClaimsBuilder;

		public BasicUserClaimsTransformation(IUserClaimsBuilder userClaimsBuilder)
		{
			this.userClaimsBuilder = userClaimsBuilder ?? throw new ArgumentNullException(nameof(userClaimsBuilder));
		}

		public async Task<ClaimsPrincipal> TransformAsync(ClaimsPrincipal principal)
		{
			if (principal.Identity != null)
			{
				// ToList takes a snapshot of the role claims, so RemoveClaim does not change the
				// collection while the loop enumerates it.
				var roles = ((ClaimsIdentity)principal.Identity).Claims.Where(c => c.Type == ClaimTypes.Role).Select(c => c).ToList();

				if (roles != null)
				{
					foreach (var role in roles)
					{
						if (((ClaimsIdentity)principal.Identity).Claims.FirstOrDefault(x => x.Type == role.Type && x.Value == role.Value) != null)
						{
							(principal.Identity as ClaimsIdentity)!.RemoveClaim(role);
						}
					}
				}


				// The clone is taken after the removal, so it carries none of the original role
				// claims; the principal that was passed in is also left without them.
				var clone = principal.Clone();

				// The builder receives the original principal, which no longer has its role
				// claims, and its claims are added only to the clone.
				if (clone.Identity != null)
				{
					(clone.Identity as ClaimsIdentity)!.AddClaims(await userClaimsBuilder.PopulateClaimsPrincipal(principal));

					return clone;
				}
			}

			// A principal without an identity is returned unchanged.
			return principal;
		}
	}
}
