/*
 * Forgot-password input holding an email and a second email field.
 */
namespace LANBERO.Subscriber.Individual.Models.DTO
{
    public class ForgotPasswordDTO
    {
        public string? Email { get; set; }
        public string? EmailValidate{ get; set; }
    }
}
