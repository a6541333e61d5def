/*
 * Fills in the payer identity for organisation payments, then lets the shared payment session
 * logic finish the context. The id is the organisation id from the current session, while email
 * and name belong to the signed-in user.
 */
using LANBERO.Payments.Contexts;
using LANBERO.Subscriber.Extensions;
using LANBERO.Subscriber.Individual.API.Contexts;
using LANBERO.Subscriber.Organisations.Models.Extensions;
using LANBERO.Subscriber.UserSession;
using LANBERO.Subscriptions.Plans.Providers.Services;
using LANBERO.Subscriptions.Plans.Providers.Services.Interfaces;
using LANBERO.Subscriptions.Plans.Services;
using LANBERO.Subscriptions.Plans.SQL.Entities;

namespace LANBERO.Subscriber.Organisations.API.Providers.Services;

public class OrganisationPaymentSessionService : PaymentSessionService
{
	public OrganisationPaymentSessionService(IBillingServiceProvider billingServiceProvider,
		ContractServiceProviderBase<Contract> contractSP,
		ContractPurchaseService contractPurchase)
		: base(billingServiceProvider, contractSP, contractPurchase)
	{
	}

    protected override PaymentIdentityContext CompletePaymentContext(PaymentIdentityContext paymentIdentityContext)
    {
        // Interpolation stores the organisation id as text, so all users of one organisation
        // present the same payment id.
        paymentIdentityContext.Id = $"{IdentityUserSession.Context.OrganisationId()}";
        paymentIdentityContext.Email = IdentityUserSession.Context.Email();
        paymentIdentityContext.Name = IdentityUserSession.Context.FullName();

		return base.CompletePaymentContext(paymentIdentityContext);
    }
}
