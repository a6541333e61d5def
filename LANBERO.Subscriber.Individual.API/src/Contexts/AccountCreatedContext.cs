/*
 * Carries the activation code used to build new-account welcome emails.
 */
namespace LANBERO.Subscriber.Individual.API.Contexts
{
    public class AccountCreatedContext : GenerateEmailContext
    {
        public string AuthCode { get; set; }
    }
}
