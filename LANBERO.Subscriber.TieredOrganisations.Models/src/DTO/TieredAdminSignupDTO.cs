/*
 * Extends the admin signup payload with an organisation type that may be left null.
 */
using LANBERO.Subscriber.Organisations.Models.DTO;
using LANBERO.Subscriber.TieredOrganisations.Enums;

namespace LANBERO.Subscriber.TieredOrganisations.DTO
{
    public class TieredAdminSignupDTO : AdminSignupDTO
    {
        public OrganisationTypeId? OrganisationType { get; set; }
    }
}
