using Microsoft.AspNetCore.Http;
using LANBERO.Subscriber.Individual.API.Validators;
using LANBERO.Subscriber.TieredOrganisations.Validators;

namespace LANBERO.Subscriber.TieredOrganisations.Middlewares
{
    /// <summary>
    /// Refuses a request marked with ClientLimitRequests when the organisation's plan gives no lease
    /// for one more client.
    /// </summary>
    public class ClientLimitMiddleware : LimitMiddleware<ClientLimitValidatorService>
    {
        public ClientLimitMiddleware(RequestDelegate next) : base(next, "The subscription plan does not allow more clients.") { }
    }
}
