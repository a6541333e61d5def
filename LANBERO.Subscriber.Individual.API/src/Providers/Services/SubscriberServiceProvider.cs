using DataContext.Shared.Library.Extensions;
using DataContext.Shared.Library.Interfaces;
using Microsoft.AspNetCore.JsonPatch;
using ServiceUtility.Models;
using LANBERO.Subscriber.Individual.API.Providers.Mappers.Interfaces;
using LANBERO.Subscriber.Individual.API.Providers.QueryExpressions.Interfaces;
using LANBERO.Subscriber.Individual.API.Providers.Services.Interfaces;
using LANBERO.Subscriber.Individual.Models;
using LANBERO.Subscriber.Individual.Models.ViewModels;
using LANBERO.Subscriber.Individual.Services;
using LANBERO.Subscriber.Individual.SQL.Entities;
using Utilities;

namespace LANBERO.Subscriber.Individual.API.Providers.Services
{
    /// <summary>
    /// Provides services for managing individual subscribers.
    /// </summary>
    public class SubscriberServiceProvider : ISubscriberServiceProvider
    {
        /// <summary>
        /// Dependencies are required; the constructor throws ArgumentNullException for any null
        /// instead of failing later on first use.
        /// </summary>
        private readonly UserService userService;
        private readonly ISubscriberViewModelMapper subscriberViewModelMapper;
        private readonly ISubscriberExpression<User> subscriberExpression;
        
        public SubscriberServiceProvider(UserService userService,
            ISubscriberViewModelMapper subscriberViewModelMapper,
            ISubscriberExpression<User> subscriberExpression)
        {
            this.userService = userService ?? throw new ArgumentNullException(nameof(userService));
            this.subscriberViewModelMapper = subscriberViewModelMapper ?? throw new ArgumentNullException(nameof(subscriberViewModelMapper));
            this.subscriberExpression = subscriberExpression ?? throw new ArgumentNullException(nameof(subscriberExpression));
        }

        /// <summary>
        /// Registers a new user on the system
        /// </summary>
        /// <param name="model">The view model containing the users details</param>
        public async Task<ServiceResult<AccountRegistrationResult>> AddSubscriber(SubscriberViewModel model)
        {
            var result = new ServiceResult<AccountRegistrationResult>()
            {
                Data = new AccountRegistrationResult()
            };

            var userEntity = subscriberViewModelMapper.Map(model);

            // The account starts with a generated password and salt that the user never sees, and
            // the password is locked so it cannot be used to sign in until the account is
            // activated.
            userEntity.UserPassword.Password = PasswordUtility.GetSecurePasswordCode();
            userEntity.UserPassword.PasswordSalt = OtpUtility.GetOTPCode(8);
            userEntity.UserPassword.PasswordLocked = true;

            // New accounts begin deactivated and locked; the activation code returned below is
            // what moves them on.
            userEntity.UserAccount.AccountActivated = false;
            userEntity.UserAccount.AccountLocked = true;

            var serviceResponse = await userService.CreateAsync(userEntity);
            // CloneTo copies the service outcome onto a new result, so the Data set above is
            // replaced by the one passed in here.
            result = serviceResponse.CloneTo(result.Data);

            if (serviceResponse.Succeeded)
            {
                // These fields are only filled on success; on failure the caller gets the service
                // outcome with empty registration details.
                result.Data.AuthenticationCode = userEntity?.UserAccount?.ActivationCode ?? string.Empty;
                result.Data.Result = serviceResponse.Succeeded;
                result.Data.Email = userEntity?.Email ?? string.Empty;
                // With a missing first or last name this still yields a string, e.g. "Ann " when
                // LastName is null.
                result.Data.FullName = userEntity?.FirstName + " " + userEntity?.LastName;
                result.Data.Id = userEntity?.UserAccount?.Id ?? Guid.Empty;
            }

            return result;
        }

        /// <summary>
        /// Fetches a user with the provided id
        /// </summary>
        public async Task<ServiceResult<SubscriberViewModel>> FetchSubscriber(Guid id)
        {
            // The include loads UserAccount and UserPassword with the user, so the mapper can read
            // them.
            var user = await userService.GetAsync(x => x.Id == id, subscriberExpression.Include);
            return user.CloneFrom(subscriberViewModelMapper.Map);
        }

        /// <summary>
        /// Fetches a paginated list of users with an optional filter
        /// </summary>
        /// <param name="page">The page number</param>
        /// <param name="filter">The filter to search </param>
        /// <returns>A paginated list of SubscriberViewModel</returns>
        public async Task<ServiceResult<IPaginate<SubscriberViewModel>>> FetchSubscribers(int? page, string filter)
        {
            // An empty filter matches every user, else a part of the names or email. A null page
            // becomes page 1, and pages hold 20 users each.
            var users = await userService.GetAsync(Data.SQL.Client.Operations.FetchPagedOperation<User>.BuildParameter(new(){
                Filter = x => string.IsNullOrEmpty(filter) || x.FirstName.Contains(filter) || x.LastName.Contains(filter) || x.Email.Contains(filter),
                Include = subscriberExpression.Include
            }, page ?? 1, 20));

            return users.CloneFromList(subscriberViewModelMapper.Map);
        }

        /// <summary>
        /// Patches the user account with the provided details
        /// </summary>
        /// <param name="id">The id of the user</param>
        /// <param name="model">The view model containing the new user data</param>
        public async Task<ServiceResult<bool>> PatchSubscriber(Guid id, SubscriberViewModel model)
        {
            // The view model is mapped to an entity only to read the new values; the stored entity
            // is loaded separately below.
            var entity = subscriberViewModelMapper.Map(model);
            var userEntity = await userService.GetAsync(x => x.Id == id, subscriberExpression.Include);
            if (!userEntity.Succeeded)
            {
                return userEntity.CloneTo(false);
            }

            // Only names and the activation, account lock and password lock flags are replaced;
            // other fields keep their stored values.
            var patch = new JsonPatchDocument<User>();
            patch.Replace(x => x.FirstName, entity.FirstName);
            patch.Replace(x => x.LastName, entity.LastName);
            patch.Replace(x => x.UserAccount.AccountActivated, entity.UserAccount.AccountActivated);
            patch.Replace(x => x.UserAccount.AccountLocked, entity.UserAccount.AccountLocked);
            patch.Replace(x => x.UserPassword.PasswordLocked, entity.UserPassword.PasswordLocked);

            // The patch is applied to userEntity.Data, which the lookup above has found.
            return await userService.PatchAsync(userEntity.Data, patch);
        }
    }
}
