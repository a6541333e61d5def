// Stand-in for the JWTTokenHelper library (not served by any registry): what goes into one token.
namespace JWTTokenHelper;

public class TokenGenerateContext
{
    public JwtConfig Config { get; set; }

    public IDictionary<string, string> ClaimsSource { get; set; }

    public string Name { get; set; }

    public string Subject { get; set; }

    public DateTime Expiry { get; set; }

    public int ExpirySeconds { get; set; }
}
