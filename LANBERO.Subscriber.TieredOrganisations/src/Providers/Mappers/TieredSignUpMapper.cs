using LANBERO.Subscriber.Individual.Models.DTO;
using LANBERO.Subscriber.Organisations.API.Providers.Mappers;
using LANBERO.Subscriber.Organisations.SQL.Entities;
using LANBERO.Subscriber.TieredOrganisations.DTO;
using LANBERO.Subscriber.TieredOrganisations.Providers.Mappers.Interfaces;
using LANBERO.Subscriber.TieredOrganisations.SQL.Entities;

namespace LANBERO.Subscriber.TieredOrganisations.Providers.Mappers
{
    /// <summary>
    /// Maps an admin signup to its user, a new top-level organisation of the chosen type and the
    /// management team that the user heads.
    /// </summary>
    public class TieredSignUpMapper : OrganisationSignUpMapper, IClientSignUpMapper
    {
        protected override OrganisationUser NewUser() => new NTierOrganisationUser();

        protected override Organisation NewOrganisation(UserSignupDTO dto) => new NTierOrganisation
        {
            Name = (dto as TieredAdminSignupDTO)?.OrganisationName,
            SubscriberTypeId = (dto as TieredAdminSignupDTO)?.OrganisationType ?? default
        };
    }
}
