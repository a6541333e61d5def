/*
 * Adds no members to OrganisationUser. It serves as the tiered organisations' user type.
 */
using LANBERO.Subscriber.Organisations.SQL.Entities;

namespace LANBERO.Subscriber.TieredOrganisations.SQL.Entities
{
    public class NTierOrganisationUser : OrganisationUser
    {
    }
}
