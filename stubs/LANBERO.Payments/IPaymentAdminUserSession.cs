// Stand-in for the LANBERO.Payments library (not served by any registry): whether the signed-in user may manage payments.
namespace LANBERO.Payments.Providers.UserSession.Interfaces;

public interface IPaymentAdminUserSession
{
    bool CanManagePayment();
}
