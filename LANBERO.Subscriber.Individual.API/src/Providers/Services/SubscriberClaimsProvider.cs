/*
 * Supplies no extra token claims. ProvideClaims ignores both contexts, and the validation context
 * may be omitted.
 */
using LANBERO.Subscriber.Individual.API.Contexts;

namespace LANBERO.Subscriber.Individual.API.Providers.Services
{
    public class SubscriberClaimsProvider : TokenBuilderClaimsProvider
    {
        public override void ProvideClaims(UserTokenClaimsContext claimsContext, UserValidationContext context = null) { }
    }
}
