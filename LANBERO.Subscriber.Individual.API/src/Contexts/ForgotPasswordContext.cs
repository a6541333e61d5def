/*
 * Carries the reset code for building a forgot-password email.
 */
namespace LANBERO.Subscriber.Individual.API.Contexts
{
    public class ForgotPasswordContext : GenerateEmailContext
    {
        public string ResetCode { get; set; }
    }
}
