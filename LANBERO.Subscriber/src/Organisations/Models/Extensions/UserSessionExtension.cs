using LANBERO.Domain.Service.Providers.Http;
using LANBERO.Subscriber.Contexts;
using LANBERO.Subscriber.Extensions;

namespace LANBERO.Subscriber.Organisations.Models.Extensions
{
    public static class UserSessionExtension
    {
        /// <summary>
        /// The organisation of the signed-in user, from the org_id claim; Guid.Empty when absent.
        /// </summary>
        public static Guid OrganisationId(this UserSessionContext session)
        {
            Guid.TryParse(HttpContextProvider.Current?.User?.Identity?.GetValue("org_id"), out Guid organisationId);

            return organisationId;
        }
    }
}
