/*
 * Maps an admin signup to an OrganisationUser. The individual UserSignUpMapper fills the user's
 * own fields, and then a new organisation is attached whose management team names the user as
 * admin. Both sides of every link are set.
 */
using LANBERO.Subscriber.Individual.API.Providers.Mappers;
using LANBERO.Subscriber.Individual.API.Providers.Mappers.Interfaces;
using LANBERO.Subscriber.Individual.Models.DTO;
using LANBERO.Subscriber.Individual.SQL.Entities;
using LANBERO.Subscriber.Organisations.Models.DTO;
using LANBERO.Subscriber.Organisations.SQL.Entities;

namespace LANBERO.Subscriber.Organisations.API.Providers.Mappers
{
    /// <summary>
    /// Maps an admin signup to its user, a new organisation and the management team that the user
    /// heads.
    /// </summary>
    public class OrganisationSignUpMapper : IUserSignUpMapper
    {
        public User Map(UserSignupDTO dto, User model = null)
        {
            // A model that is not an OrganisationUser, including null, is replaced by a new user
            // from NewUser.
            var user = (OrganisationUser)new UserSignUpMapper().Map(dto, model as OrganisationUser ?? NewUser());
            var organisation = NewOrganisation(dto);
            organisation.ManagementTeam = new OrganisationManagement { Organisation = organisation, AdminUser = user };
            user.Organisation = organisation;
            return user;
        }

        protected virtual OrganisationUser NewUser() => new OrganisationUser();

        /// <summary>
        /// A DTO that is not an AdminSignupDTO gives an organisation with a null name. The virtual
        /// factories let a derived mapper supply its own types.
        /// </summary>
        protected virtual Organisation NewOrganisation(UserSignupDTO dto) => new Organisation { Name = (dto as AdminSignupDTO)?.OrganisationName };
    }
}
