// Stand-in for the LANBERO.Payments.UI library (not served by any registry): the payment pages' session, which each subscriber mode registers; the pages are not rebuilt.
namespace LANBERO.Payments.UI.Providers.Services.Interface;

public interface IPaymentSession
{
}
