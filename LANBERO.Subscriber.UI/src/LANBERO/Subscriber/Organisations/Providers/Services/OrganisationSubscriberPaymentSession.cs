using LANBERO.Payments.UI.Providers.Services.Interface;

namespace LANBERO.Subscriber.Organisations.Providers.Services
{
    /// <summary>
    /// The payment pages' session of an organisation, used by both organisation modes.
    /// </summary>
    public class OrganisationSubscriberPaymentSession : IPaymentSession
    {
    }
}
