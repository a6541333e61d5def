/*
 * Signup payload that combines profile and password data with OTP and SMS option flags.
 */
namespace LANBERO.Subscriber.Individual.Models.DTO
{
    public class UserSignupDTO
    {
        public UserDTO? User { get; set; }
        public UserPasswordDTO? Password { get; set; }
        public bool UseOTPCode { get; set; }
        public bool UseSMS { get; set; }
    }
}
