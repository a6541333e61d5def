using Microsoft.AspNetCore.Http;
using ServiceUtility.Models;
using LANBERO.Subscriber.TieredOrganisations.Validators;

namespace LANBERO.Subscriber.TieredOrganisations.Middlewares
{
    /// <summary>
    /// Refuses a request marked with ClientLimitRequests when the organisation's plan gives no lease
    /// for one more client.
    /// </summary>
    public class ClientLimitMiddleware
    {
        private readonly RequestDelegate next;

        public ClientLimitMiddleware(RequestDelegate next)
        {
            this.next = next;
        }

        public async Task InvokeAsync(HttpContext context, ClientLimitValidatorService clientLimitValidatorService)
        {
            if (clientLimitValidatorService.HasAttribute(context) && !await clientLimitValidatorService.AcquireLease(context))
            {
                context.Response.StatusCode = StatusCodes.Status403Forbidden;
                await context.Response.WriteAsJsonAsync(new ServiceResult<bool>().AddError(new ServiceResultError
                {
                    Code = "UI-Error",
                    Description = "The subscription plan does not allow more clients."
                }));
                return;
            }

            await next(context);
        }
    }
}
