/*
 * Reads a claim's value by claim type from an identity, and returns null for identities that are
 * not claims-based or that lack the claim.
 */
using System.Security.Principal;

namespace LANBERO.Subscriber.Extensions
{
    public static class IdentityExtensions
    {
        public static string? GetValue(this IIdentity identity, string key)
        {
            // A blank or whitespace key throws before the identity is inspected.
            if (string.IsNullOrWhiteSpace(key))
            {
                throw new Exception("Claims key is required");
            }

            if (identity is System.Security.Claims.ClaimsIdentity claimsIdentity)
            {
                // When several claims share the type, the first one in claim order wins.
                return claimsIdentity.Claims.FirstOrDefault(x => x.Type == key)?.Value;
            }

            return null;
        }
    }
}
