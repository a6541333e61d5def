/*
 * Stops the login for accounts that are not activated or are locked, recording a user-facing error
 * and invalidating the context.
 */
using LANBERO.Subscriber.Individual.API.Contexts;

namespace LANBERO.Subscriber.Individual.API.Handlers.AuthenticationHandlers
{
	public class VerifyAccountActive : AuthenticationHandler
	{
		public override async Task Execute(UserValidationContext context)
		{
			// Only an explicit false matches; a missing UserAccount gives null here and is caught
			// by the lock check, where it counts as locked.
			if (context.User.UserAccount?.AccountActivated == false)
			{
				context.AddError(
					"UI-ERROR",
					"Please check your email and follow the activation process."
				);

				context.InvalidateContext();

				return;
			}

			if (context.User.UserAccount?.AccountLocked ?? true)
			{
				context.AddError(
					"UI-ERROR",
					"Please contact support, your account has been locked."
				);

				context.InvalidateContext();

				return;
			}

			await ProceedToNextHandler(context);
		}
	}
}
