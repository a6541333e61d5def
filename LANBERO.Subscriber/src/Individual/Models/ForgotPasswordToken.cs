/*
 * Password reset token together with the name and email of the account it belongs to.
 */
namespace LANBERO.Subscriber.Individual.Models
{
    public class ForgotPasswordToken
    {
        public string? ResetToken { get; set; }
        public string? FullName { get; set; }
        public string? Email { get; set; }
    }
}
