// Stand-in for the Utilities library (not served by any registry): random codes such as activation and reset codes.
using System.Security.Cryptography;

namespace Utilities;

public static class CodeGeneratorUtility
{
    /// <summary>The prefix, then <paramref name="length"/> random letters and digits, then <paramref name="digits"/> random digits.</summary>
    public static string GetCode(string prefix, int length, bool upper, int digits)
    {
        var letters = upper ? "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789" : "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
        return (prefix ?? "") + RandomNumberGenerator.GetString(letters, length) + RandomNumberGenerator.GetString("0123456789", Math.Max(digits, 0));
    }
}
