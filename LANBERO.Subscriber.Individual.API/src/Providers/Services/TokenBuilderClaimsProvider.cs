/*
 * Base for classes that add claims to a user token's claims context.
 */
using LANBERO.Subscriber.Individual.API.Contexts;

namespace LANBERO.Subscriber.Individual.API.Providers.Services;

public abstract class TokenBuilderClaimsProvider
{
    /// <summary>
    /// The validation context is optional and defaults to null, so overrides must handle its
    /// absence.
    /// </summary>
    public abstract void ProvideClaims(UserTokenClaimsContext claimsContext, UserValidationContext context = null);
}
