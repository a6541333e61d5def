// Stand-in for the LANBERO.Subscriptions.Plans library (not served by any registry): builds the identity a payment is made under; each subscriber mode completes it.
using LANBERO.Payments.Contexts;
using LANBERO.Subscriptions.Plans.Providers.Services.Interfaces;
using LANBERO.Subscriptions.Plans.Services;
using LANBERO.Subscriptions.Plans.SQL.Entities;

namespace LANBERO.Subscriptions.Plans.Providers.Services;

public class PaymentSessionService
{
    protected readonly IBillingServiceProvider billingServiceProvider;
    protected readonly ContractServiceProviderBase<Contract> contractServiceProvider;
    protected readonly ContractPurchaseService contractPurchaseService;

    public PaymentSessionService(IBillingServiceProvider billingServiceProvider,
                                 ContractServiceProviderBase<Contract> contractSP,
                                 ContractPurchaseService contractPurchase)
    {
        this.billingServiceProvider = billingServiceProvider ?? throw new ArgumentNullException(nameof(billingServiceProvider));
        this.contractServiceProvider = contractSP ?? throw new ArgumentNullException(nameof(contractSP));
        this.contractPurchaseService = contractPurchase ?? throw new ArgumentNullException(nameof(contractPurchase));
    }

    /// <summary>A new payment identity, completed by CompletePaymentContext.</summary>
    public PaymentIdentityContext GetPaymentIdentityContext()
        => CompletePaymentContext(new PaymentIdentityContext());

    /// <summary>Subclasses fill Id, Email and Name, then call this; here it is returned as it is.</summary>
    protected virtual PaymentIdentityContext CompletePaymentContext(PaymentIdentityContext paymentIdentityContext)
        => paymentIdentityContext;
}
