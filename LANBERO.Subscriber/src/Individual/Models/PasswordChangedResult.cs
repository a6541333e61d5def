/*
 * Name and email of the user whose password was changed.
 */
namespace LANBERO.Subscriber.Individual.Models
{
    public class PasswordChangedResult
    {
        public string? FullName { get; set; }
        public string? Email { get; set; }
    }
}
