/*
 * Password change input made of a reset code, a new password and its confirmation.
 */
namespace LANBERO.Subscriber.Individual.Models.DTO
{
    public class ChangePasswordDTO
    {
        public string? ResetCode { get; set; }
        public string? Password { get; set; }
        public string? ConfirmPassword { get; set; }
    }
}
