// Stand-in for the Utilities library (not served by any registry): random one-time codes of digits.
using System.Security.Cryptography;

namespace Utilities;

public static class OtpUtility
{
    public static string GetOTPCode(int length)
    {
        return RandomNumberGenerator.GetString("0123456789", length);
    }
}
