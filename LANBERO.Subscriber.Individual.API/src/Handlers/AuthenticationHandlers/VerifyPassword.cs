/*
 * Checks the supplied password against the stored BCrypt hash, then refuses users whose password
 * is locked; either failure records an error and ends the chain.
 */
using LANBERO.Subscriber.Individual.API.Contexts;
using Utilities;

namespace LANBERO.Subscriber.Individual.API.Handlers.AuthenticationHandlers
{
	public class VerifyPassword : AuthenticationHandler
	{
		public override async Task Execute(UserValidationContext context)
		{
			// A blank hash fails without calling BCrypt, with the same message an unknown user
			// gets.
			if (
				string.IsNullOrWhiteSpace(context.HashedPassword) ||
				!PasswordUtility.BCryptVerifyPassword(
					context.Password ?? "",
					context.HashedPassword
				)
			)
			{
				context.AddError(
					"UI-ERROR",
					"Unable to login to account please check your account exists or is valid."
				);

				context.InvalidateContext();

				return;
			}

			// A missing User or UserPassword is treated as locked.
			if (context.User?.UserPassword?.PasswordLocked ?? true)
			{
				context.AddError(
					"UI-ERROR",
					"Please reset your password."
				);

				context.InvalidateContext();

				return;
			}

			await ProceedToNextHandler(context);
		}
	}
}
