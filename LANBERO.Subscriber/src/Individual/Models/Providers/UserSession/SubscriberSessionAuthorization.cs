using LANBERO.Subscriber.Extensions;
using LANBERO.Subscriber.UserSession;
using LANBERO.Subscriptions.Plans.Providers.UserSession.Interfaces;

namespace LANBERO.Subscriber.Individual.Models.Providers.UserSession
{
    /// <summary>
    /// Lets every user subscribe, and allows plan management only for users in the OWNER role,
    /// checked on the current request through the static session context.
    /// </summary>
    public class SubscriberSessionAuthorization: ISessionAuthorization
    {
        public bool CanSubscribe()
        {
            return true;
        }

        public bool CanManagePlans()
        {
            return IdentityUserSession.Context.IsSiteOwner();
        }
    }
}
