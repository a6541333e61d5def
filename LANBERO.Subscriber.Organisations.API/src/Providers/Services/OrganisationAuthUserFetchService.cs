/*
 * Looks up organisation users for authentication, either by the user name in a credential or by
 * id, through the organisation user service. Both lookups load related data using the Include of
 * the injected expression object. The name lookup first stores a filter on that shared expression
 * object and then reads it back, so the two calls must stay in that order. The id lookup returns a
 * reduced view model only for users who belong to an organisation.
 */
using Microsoft.EntityFrameworkCore;
using ServiceUtility.Models;
using LANBERO.Subscriber.Individual.API.Providers.QueryExpressions.Interfaces;
using LANBERO.Subscriber.Individual.API.Providers.Services.Interfaces;
using LANBERO.Subscriber.Individual.Models.DTO;
using LANBERO.Subscriber.Individual.Models.ViewModels;
using LANBERO.Subscriber.Individual.SQL.Entities;
using LANBERO.Subscriber.Organisations.Models.ViewModels;
using LANBERO.Subscriber.Organisations.Services;
using LANBERO.Subscriber.Organisations.SQL.Entities;

namespace LANBERO.Subscriber.Organisations.API.Providers.Services
{
    /// <summary>
    /// The implementation of <see cref="IAuthUserFetchService"/> for organisation users
    /// </summary>
    public class OrganisationAuthUserFetchService : IAuthUserFetchService
    {
        private readonly OrganisationUserService userService;
        private readonly IUserAuthenticationExpression<OrganisationUser> userAuthenticationExpression;

        public OrganisationAuthUserFetchService(OrganisationUserService userService, IUserAuthenticationExpression<OrganisationUser> userAuthenticationExpression)
        {
            this.userService = userService ?? throw new ArgumentNullException(nameof(userService));
            this.userAuthenticationExpression = userAuthenticationExpression ?? throw new ArgumentNullException(nameof(userAuthenticationExpression));
        }

        public async Task<ServiceResult<User>> GetUser(UserCredentialDto userCredentialDto)
        {
            // The next line reads the Filter that this call sets on the shared expression object,
            // so this call must come first.
            userAuthenticationExpression.SetAuthFilter(userCredentialDto.UserName);

            var resultSet = await userService.GetAsync(userAuthenticationExpression.Filter, userAuthenticationExpression.Include);

            return resultSet.CloneTo<User>(resultSet.Data);
        }

        public async Task<ServiceResult<BasicUserViewModel>> GetUser(Guid id)
        {
            // The id filter replaces the stored auth filter, but the same Include is reused so the
            // Organisation and its ManagementTeam can be read below.
            var resultSet = await userService.GetAsync(x => x.Id == id, userAuthenticationExpression.Include);

            // This is false both when no user matches and when the user has no Organisation, and
            // either case falls through to a null result.
            if (resultSet.Data?.Organisation is not null)
            {
                // AdminUserId stays null when the organisation has no ManagementTeam.
                return resultSet.CloneTo<BasicUserViewModel>(new AuthOrganisationUserViewModel()
                {
                    Id = resultSet.Data.Id,
                    AdminUserId = resultSet.Data.Organisation.ManagementTeam?.AdminUserId
                });
            }
            
            // The status and messages of the lookup are kept, but the data is null.
            return resultSet.CloneTo<BasicUserViewModel>( null);
        }
    }
}
