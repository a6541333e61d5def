// Stand-in for the LANBERO.Payments library (not served by any registry): the identity a payment is made under.
namespace LANBERO.Payments.Contexts;

public class PaymentIdentityContext
{
    public string Id { get; set; }
    public string Email { get; set; }
    public string Name { get; set; }
}
