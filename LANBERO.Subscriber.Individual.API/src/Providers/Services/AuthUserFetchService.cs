/*
 * Looks up users for authentication. GetUser by credentials narrows a shared
 * IUserAuthenticationExpression to the given user name and queries UserService with that
 * expression's filter and include. GetUser by id reuses only the include and reduces the found
 * user to a BasicUserViewModel holding just its Id.
 */
using LANBERO.Subscriber.Individual.API.Providers.QueryExpressions.Interfaces;
using LANBERO.Subscriber.Individual.API.Providers.Services.Interfaces;
using LANBERO.Subscriber.Individual.Models.DTO;
using LANBERO.Subscriber.Individual.Models.ViewModels;
using LANBERO.Subscriber.Individual.Services;
using LANBERO.Subscriber.Individual.SQL.Entities;
using System;
using System.Threading.Tasks;

namespace LANBERO.Subscriber.Individual.API.Providers.Services
{
    public class AuthUserFetchService : IAuthUserFetchService
    {
        private readonly UserService userService;
        private readonly IUserAuthenticationExpression<User> userAuthenticationExpression;

        public AuthUserFetchService(UserService userService, IUserAuthenticationExpression<User> userAuthenticationExpression)
        {
            this.userService = userService;
            this.userAuthenticationExpression = userAuthenticationExpression ?? throw new ArgumentNullException(nameof(userAuthenticationExpression));
        }
        public async Task<ServiceUtility.Models.ServiceResult<User>> GetUser(UserCredentialDto userCredentialDto)
        {
            // SetAuthFilter must run before Filter is read. The expression object is held in a
            // field, and its Filter reflects the most recent user name set on it.
            userAuthenticationExpression.SetAuthFilter(userCredentialDto.UserName);
            return await userService.GetAsync(userAuthenticationExpression.Filter, userAuthenticationExpression.Include);
        }

        public async Task<ServiceUtility.Models.ServiceResult<BasicUserViewModel>> GetUser(Guid id)
        {
            ServiceUtility.Models.ServiceResult<User> userResult = await userService.GetAsync(x => x.Id == id, userAuthenticationExpression.Include);

            // When no user is found, null is handed to CloneTo, so the returned result carries no
            // view model.
            return userResult?.Data != null
                    ? userResult.CloneTo<BasicUserViewModel>(new BasicUserViewModel { Id = userResult.Data.Id })
                    : userResult.CloneTo<BasicUserViewModel>(null);
        }
    }
}
