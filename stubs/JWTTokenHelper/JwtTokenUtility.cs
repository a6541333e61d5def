// Stand-in for the JWTTokenHelper library (not served by any registry): makes and checks HS256-signed JWTs.
using System.Security.Claims;
using System.Text;
using Microsoft.IdentityModel.JsonWebTokens;
using Microsoft.IdentityModel.Tokens;

namespace JWTTokenHelper;

public static class JwtTokenUtility
{
    /// <summary>
    /// Name, email and subject are written under the ClaimTypes URIs, which inbound claim mapping
    /// leaves as they are; every other source entry keeps its own name.
    /// </summary>
    public static string GenerateToken(TokenGenerateContext context)
    {
        var claims = new Dictionary<string, object>
        {
            [ClaimTypes.Name] = context.Name ?? "",
            [ClaimTypes.NameIdentifier] = context.Subject ?? ""
        };
        foreach (var pair in context.ClaimsSource ?? new Dictionary<string, string>())
        {
            claims[pair.Key == "email" ? ClaimTypes.Email : pair.Key] = pair.Value ?? "";
        }

        var expiry = context.Expiry != default ? context.Expiry : DateTime.UtcNow.AddSeconds(context.ExpirySeconds);
        var descriptor = new SecurityTokenDescriptor
        {
            Issuer = context.Config.Issuer,
            Audience = context.Config.Audience,
            Claims = claims,
            IssuedAt = DateTime.UtcNow,
            NotBefore = DateTime.UtcNow,
            Expires = expiry,
            SigningCredentials = new SigningCredentials(GetKey(context.Config), SecurityAlgorithms.HmacSha256)
        };

        return new JsonWebTokenHandler().CreateToken(descriptor);
    }

    public static TokenValidationParameters GetValidationParameters(JwtConfig config)
    {
        return new TokenValidationParameters
        {
            ValidateIssuer = !string.IsNullOrEmpty(config.Issuer),
            ValidIssuer = config.Issuer,
            ValidateAudience = !string.IsNullOrEmpty(config.Audience),
            ValidAudience = config.Audience,
            ValidateLifetime = true,
            ValidateIssuerSigningKey = true,
            IssuerSigningKey = GetKey(config)
        };
    }

    private static SymmetricSecurityKey GetKey(JwtConfig config)
    {
        return new SymmetricSecurityKey(Encoding.UTF8.GetBytes(config.Secret));
    }
}
