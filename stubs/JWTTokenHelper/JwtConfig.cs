// Stand-in for the JWTTokenHelper library (not served by any registry): the signing secret, issuer and audience of tokens.
namespace JWTTokenHelper;

public class JwtConfig
{
    public string Secret { get; set; }

    public string Issuer { get; set; }

    public string Audience { get; set; }
}
