/*
 * Account activation input: an activation code, an OTP code and a flag for OTP.
 */
namespace LANBERO.Subscriber.Individual.Models.DTO
{
    public class ActivateAccountDTO
    {
        public string? ActivationCode { get; set; }
        public string? OtpCode{ get; set; }
        public bool IsOtp { get; set; }
    }
}
