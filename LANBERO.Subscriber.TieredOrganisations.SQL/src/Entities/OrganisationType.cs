/*
 * Lookup row pairing an organisation type enum value, which is the key by EF convention, with its
 * name.
 */
using System.ComponentModel.DataAnnotations;
using LANBERO.Subscriber.TieredOrganisations.Enums;

namespace LANBERO.Subscriber.TieredOrganisations.SQL.Entities
{
    public class OrganisationType
    {
        public OrganisationTypeId OrganisationTypeId { get; set; }
        public string Name { get; set; }
    }
}
