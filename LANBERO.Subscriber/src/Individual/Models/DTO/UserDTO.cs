/*
 * Basic profile fields of a user: first and last name, email and phone number.
 */
namespace LANBERO.Subscriber.Individual.Models.DTO
{
    public class UserDTO
    {
        public string? FirstName { get; set; }
        public string? Email { get; set; }
        public string? LastName { get; set; }
        public string? PhoneNumber { get; set; }
    }
}
