/*
 * Grants payment management only when the current HTTP request's user is in the OWNER role.
 * Otherwise CanManagePayment returns false.
 */
using LANBERO.Payments.Providers.UserSession.Interfaces;
using LANBERO.Domain.Service.Providers.Http;

namespace LANBERO.Subscriber.Individual.API.Providers.Services
{
    public class SubscriberPaymentAdminUserSession : IPaymentAdminUserSession
    {
        public bool CanManagePayment() => HttpContextProvider.Current.User.IsInRole("OWNER");
    }
}
