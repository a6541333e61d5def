/*
 * Builds the bearer token for a user who reached this handler. An email claim is put into a
 * dictionary, and the claims provider receives that dictionary. The token is then generated and
 * stored with its lifetime as the validation result's data, and the chain continues.
 */
using System.Security.Claims;
using Data.SQL.Entity;
using JWTTokenHelper;
using LANBERO.Subscriber.Individual.API.Contexts;
using LANBERO.Subscriber.Individual.API.Providers.Services;
using Utilities;

namespace LANBERO.Subscriber.Individual.API.Handlers.AuthenticationHandlers
{
	public class UserTokenBuilder : AuthenticationHandler
	{
		private readonly TokenBuilderClaimsProvider tokenBuilderClaimsProvider;

		public UserTokenBuilder(
			TokenBuilderClaimsProvider tokenBuilderClaimsProvider
		)
		{
			this.tokenBuilderClaimsProvider = tokenBuilderClaimsProvider;
		}

		public override async Task Execute(UserValidationContext context)
		{
			// before
			if (context == null)
			{
				await ProceedToNextHandler(context);
			}

			Dictionary<string, string> claimsIdentity = new()
			{
				{"email",context?.User?.Email ?? ""},
			};

			// create source for claims
			UserTokenClaimsContext userTokenClaimsContext =
				new()
				{
					ClaimsDictionary = claimsIdentity
				};

			// userTokenClaimsContext holds the same dictionary instance later passed as
			// ClaimsSource, so any claims the provider writes into it end up in the token.
			tokenBuilderClaimsProvider?.ProvideClaims(
				userTokenClaimsContext,
				context
			);

			// create new token

			DateTime time = DateTime.UtcNow;

			// 360000 seconds is 100 hours; this one value sets both Expiry and the expiry returned
			// to the client.
			int expirySeconds = 360000;

			string token =
				JwtTokenUtility.GenerateToken(
					new TokenGenerateContext()
					{
						Config = context?.JwtConfig,
						ClaimsSource = claimsIdentity,
						Name = $"{context?.User.FirstName} {context?.User.LastName}",
						Subject = context?.User.Id.ToString(),
						Expiry = time.AddSeconds(expirySeconds),
						ExpirySeconds = expirySeconds
					}
				);

			if (context != null)
			{
				context.ValidationResult.Succeeded = true;

				// Sent back as the success payload: the token string, its lifetime in seconds and
				// the type "Bearer".
				context.ValidationResult.SetData(
					new
					{
						token,
						expiry = expirySeconds,
						type = "Bearer"
					}
				);
			}

			// after //

			await ProceedToNextHandler(context);
		}
	}
}
