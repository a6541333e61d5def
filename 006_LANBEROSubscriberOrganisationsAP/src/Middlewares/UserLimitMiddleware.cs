using ServiceUtility.Models;
using LANBERO.Subscriber.Organisations.API.Validators;

namespace LANBERO.Subscriber.Organisations.API.Middlewares
{
    /// <summary>
    /// Refuses a request marked with UserLimitRequests when the organisation's plan gives no lease
    /// for one more user.
    /// </summary>
    public class UserLimitMiddleware
    {
        private readonly RequestDelegate next;

        public UserLimitMiddleware(RequestDelegate next)
        {
            this.next = next;
        }

        public async Task InvokeAsync(HttpContext context, UserLimitValidationService userLimitValidationService)
        {
            if (userLimitValidationService.HasAttribute(context) && !await userLimitValidationService.AcquireLease(context))
            {
                context.Response.StatusCode = StatusCodes.Status403Forbidden;
                await context.Response.WriteAsJsonAsync(new ServiceResult<bool>().AddError(new ServiceResultError
                {
                    Code = "UI-Error",
                    Description = "The subscription plan does not allow more users."
                }));
                return;
            }

            await next(context);
        }
    }
}
