/*
 * Username and password pair used for authentication requests.
 */
namespace LANBERO.Subscriber.Individual.Models.DTO
{
    public class UserCredentialDto
    {
        public string? UserName { get; set; }
        public string? Password { get; set; }
    }
}
