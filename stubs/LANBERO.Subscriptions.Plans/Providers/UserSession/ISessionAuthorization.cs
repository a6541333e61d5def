// Stand-in for the LANBERO.Subscriptions.Plans library (not served by any registry): what the signed-in session may do with subscriptions and plans.
namespace LANBERO.Subscriptions.Plans.Providers.UserSession.Interfaces;

public interface ISessionAuthorization
{
    bool CanSubscribe();
    bool CanManagePlans();
}
