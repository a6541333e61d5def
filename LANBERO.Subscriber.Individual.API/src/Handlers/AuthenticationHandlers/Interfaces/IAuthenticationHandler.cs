/*
 * A link in a chain of authentication steps that share one UserValidationContext; SetNext attaches
 * the following step and returns a handler, so calls can be chained.
 */
using System.Threading.Tasks;
using LANBERO.Subscriber.Individual.API.Contexts;

namespace LANBERO.Subscriber.Individual.API.Handlers.AuthenticationHandlers.Interfaces
{
    public interface IAuthenticationHandler
    {
        IAuthenticationHandler SetNext(IAuthenticationHandler next);
        Task Execute(UserValidationContext context);
    }
}
