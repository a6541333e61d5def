/*
 * Base class of the user and client limit middlewares. The validation is resolved from the
 * request's services through InvokeAsync's parameter.
 */
using Microsoft.AspNetCore.Http;
using ServiceUtility.Models;

namespace LANBERO.Subscriber.Individual.API.Validators
{
    /// <summary>
    /// Refuses a request whose endpoint carries the validation's attribute when the validation gives
    /// no lease; every other request goes on.
    /// </summary>
    public abstract class LimitMiddleware<TValidation> where TValidation : LimitValidataion
    {
        private readonly RequestDelegate next;
        private readonly string refusal;

        protected LimitMiddleware(RequestDelegate next, string refusal)
        {
            this.next = next;
            this.refusal = refusal;
        }

        public async Task InvokeAsync(HttpContext context, TValidation validation)
        {
            // Thanks to the short-circuit, AcquireLease is asked for only on endpoints that carry
            // the attribute. A refusal answers 403 with a ServiceResult error coded "UI-Error"
            // that holds the subclass's message, and the request does not reach the rest of the
            // pipeline.
            if (validation.HasAttribute(context) && !await validation.AcquireLease(context))
            {
                context.Response.StatusCode = StatusCodes.Status403Forbidden;
                await context.Response.WriteAsJsonAsync(new ServiceResult<bool>().AddError(new ServiceResultError
                {
                    Code = "UI-Error",
                    Description = refusal
                }));
                return;
            }

            await next(context);
        }
    }
}
