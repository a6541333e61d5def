using LANBERO.Subscriber.Individual.API.Providers.Mappers;
using LANBERO.Subscriber.Individual.Models.DTO;
using LANBERO.Subscriber.Individual.SQL.Entities;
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
    public class TieredSignUpMapper : IClientSignUpMapper
    {
        public User Map(UserSignupDTO dto, User model = null)
        {
            var user = (NTierOrganisationUser)new UserSignUpMapper().Map(dto, model as NTierOrganisationUser ?? new NTierOrganisationUser());
            var signup = dto as TieredAdminSignupDTO;
            var organisation = new NTierOrganisation
            {
                Name = signup?.OrganisationName,
                SubscriberTypeId = signup?.OrganisationType ?? default
            };
            organisation.ManagementTeam = new OrganisationManagement { Organisation = organisation, AdminUser = user };
            user.Organisation = organisation;
            return user;
        }
    }
}
