/*
 * Hands out the authentication handler that callers execute against a validation context.
 */
using LANBERO.Subscriber.Individual.API.Handlers.AuthenticationHandlers.Interfaces;

namespace LANBERO.Subscriber.Individual.API.Providers.Services.Interfaces
{
    public interface IAuthenticationServiceProvider 
    {
        IAuthenticationHandler GetAuthenticationHandler();
    }
}
