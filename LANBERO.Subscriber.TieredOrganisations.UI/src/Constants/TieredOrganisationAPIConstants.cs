/*
 * Holds the relative route of the clients API as a compile-time constant.
 */
namespace LANBERO.Subscriber.TieredOrganisations.Constants
{
    public class TieredOrganisationAPIConstants
    {
        public const string CLIENTS_API_URL = "api/clients";
    }
}
