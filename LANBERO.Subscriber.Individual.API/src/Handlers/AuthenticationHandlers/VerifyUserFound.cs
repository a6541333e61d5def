/*
 * Ends the login when no user or no user account was loaded, before any later handler runs.
 */
using LANBERO.Subscriber.Individual.API.Contexts;

namespace LANBERO.Subscriber.Individual.API.Handlers.AuthenticationHandlers
{
	public class VerifyUserFound : AuthenticationHandler
	{
		public override async Task Execute(UserValidationContext context)
		{
			if (
				context.User == null ||
				context.User.UserAccount == null
			)
			{
				// This text matches the wrong-password message, so the caller sees the same error
				// in both cases.
				context.AddError(
					"UI-ERROR",
					"Unable to login to account please check your account exists or is valid."
				);

				context.InvalidateContext();

				return;
			}

			await ProceedToNextHandler(context);
		}
	}
}
