using LANBERO.Subscriber.Individual.API.Validators;
using LANBERO.Subscriber.Organisations.API.Validators;

namespace LANBERO.Subscriber.Organisations.API.Middlewares
{
    /// <summary>
    /// Refuses a request marked with UserLimitRequests when the organisation's plan gives no lease
    /// for one more user.
    /// </summary>
    public class UserLimitMiddleware : LimitMiddleware<UserLimitValidationService>
    {
        public UserLimitMiddleware(RequestDelegate next) : base(next, "The subscription plan does not allow more users.") { }
    }
}
