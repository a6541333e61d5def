/*
 * Holds a settable query expression used to look up users for authentication.
 */
using LANBERO.Subscriber.Individual.SQL.Entities;

namespace LANBERO.Subscriber.Individual.API.Providers.QueryExpressions.Interfaces
{
    public interface AuthenticationExpressions
    {
        IUserAuthenticationExpression<User> Expression { get; set; }
    }
}
