/*
 * Password, its salt and a lock flag, carried inside the signup data.
 */
namespace LANBERO.Subscriber.Individual.Models.DTO
{
    public class UserPasswordDTO
    {
        public string? Password { get; set; }
        public string? PasswordSalt { get; set; }
        public bool PasswordLocked { get; set; }
    }
}
