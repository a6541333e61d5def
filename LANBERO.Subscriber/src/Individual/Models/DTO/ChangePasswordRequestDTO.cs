/*
 * Password change input made of the old password, a new password and its confirmation.
 */
namespace LANBERO.Subscriber.Individual.Models.DTO
{
    public class ChangePasswordRequestDTO
    {
        public string? OldPassword { get; set; }
        public string? NewPassword { get; set; }
        public string? ConfirmPassword { get; set; }
    }
}
