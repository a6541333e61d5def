/*
 * Extends the update result with the registered account's id and authentication code.
 */
namespace LANBERO.Subscriber.Individual.Models
{
    public class AccountRegistrationResult : AccountUpdateResult<bool>
    {
        public Guid Id { get; set; }
        public string? AuthenticationCode { get; set; }
    }
}
