/*
 * Fills the payment identity for the signed-in subscriber before the base PaymentSessionService
 * completes it. Id is the session subject formatted as a string, and Email and Name come from the
 * same identity session. The constructor passes its billing provider, contract provider and
 * purchase service straight to the base.
 */
using LANBERO.Payments.Contexts;
using LANBERO.Subscriptions.Plans.Providers.Services;
using LANBERO.Subscriptions.Plans.Providers.Services.Interfaces;
using LANBERO.Subscriptions.Plans.Services;
using LANBERO.Subscriptions.Plans.SQL.Entities;
using LANBERO.Subscriber.UserSession;
using LANBERO.Subscriber.Extensions;

namespace LANBERO.Subscriber.Individual.API.Providers.Services
{
    public class SubscriberPaymentSessionService : PaymentSessionService
    {
        public SubscriberPaymentSessionService(IBillingServiceProvider billingServiceProvider,
                                        ContractServiceProviderBase<Contract> contractSP,
                                        ContractPurchaseService contractPurchase)
           : base(billingServiceProvider, contractSP, contractPurchase) { }

        protected override PaymentIdentityContext CompletePaymentContext(PaymentIdentityContext paymentIdentityContext)
        {
            paymentIdentityContext.Id = $"{IdentityUserSession.Context.Subject()}";
            paymentIdentityContext.Email = IdentityUserSession.Context.Email();
            paymentIdentityContext.Name = IdentityUserSession.Context.FullName();

            // Base completion runs after these fields are set, so it sees the subscriber's values.
            return base.CompletePaymentContext(paymentIdentityContext);
        }
    }
}
