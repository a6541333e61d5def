using LANBERO.Payments.UI.Providers.Services.Interface;

namespace LANBERO.Subscriber.Individual.Providers.Services
{
    /// <summary>
    /// The payment pages' session of an individual subscriber.
    /// </summary>
    public class SubscriberPaymentSession : IPaymentSession
    {
    }
}
