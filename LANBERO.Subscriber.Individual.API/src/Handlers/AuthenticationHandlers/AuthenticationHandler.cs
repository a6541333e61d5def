/*
 * Links handlers into a singly linked chain: each one runs its check on the shared context, then
 * passes it on, or returns to stop the chain.
 */
using LANBERO.Subscriber.Individual.API.Contexts;
using LANBERO.Subscriber.Individual.API.Handlers.AuthenticationHandlers.Interfaces;

namespace LANBERO.Subscriber.Individual.API.Handlers.AuthenticationHandlers
{
	public abstract class AuthenticationHandler : IAuthenticationHandler
	{
		protected IAuthenticationHandler nextHandler;

		/// <summary>
		/// Appends to the tail by recursing, so a.SetNext(b).SetNext(c) builds a→b→c.
		/// </summary>
		public IAuthenticationHandler SetNext(IAuthenticationHandler next)
		{
			if (nextHandler != null)
				nextHandler.SetNext(next);
			else
				nextHandler = next;

			return this;
		}

		protected async Task ProceedToNextHandler(UserValidationContext context)
		{
			if (nextHandler != null)
				await nextHandler.Execute(context);
		}

		public abstract Task Execute(UserValidationContext context);

	}
}
