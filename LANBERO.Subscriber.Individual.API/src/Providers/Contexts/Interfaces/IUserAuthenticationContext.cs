/*
 * Supplies the UserValidationContext that authentication handlers read and update.
 */
using LANBERO.Subscriber.Individual.API.Contexts;

namespace LANBERO.Subscriber.Individual.API.Providers.Contexts.Interfaces
{
    public interface IUserAuthenticationContext
    {
        UserValidationContext GetUserValidationContext();
    }
}
