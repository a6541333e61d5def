/*
 * Manages organisation users through OrganisationUserService. It registers new users with
 * generated, locked credentials, fetches a single admin or a page of admins, and patches names,
 * account flags and the organisation name. Each method converts between SubscriberViewModel and
 * entities with the shared mapper. Each query uses the injected include expression so related rows
 * load with the user. Service outcomes are carried into the caller's result type by the
 * ServiceResult clone helpers.
 */
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Data.SQL.Client.Operations;
using DataContext.Shared.Library.CRUD;
using DataContext.Shared.Library.Extensions;
using DataContext.Shared.Library.Interfaces;
using Microsoft.AspNetCore.JsonPatch;
using Microsoft.AspNetCore.JsonPatch.Operations;
using ServiceUtility.Models;
using LANBERO.Subscriber.Individual.API.Providers.Mappers.Interfaces;
using LANBERO.Subscriber.Individual.API.Providers.QueryExpressions.Interfaces;
using LANBERO.Subscriber.Individual.API.Providers.Services.Interfaces;
using LANBERO.Subscriber.Individual.Models;
using LANBERO.Subscriber.Individual.Models.ViewModels;
using LANBERO.Subscriber.Individual.SQL.Entities;
using LANBERO.Subscriber.Organisations.Services;
using LANBERO.Subscriber.Organisations.SQL.Entities;

namespace LANBERO.Subscriber.Organisations.API.Providers.Services;

public class OrganisationSubscriberServiceProvider : ISubscriberServiceProvider
{
    private readonly OrganisationUserService userService;
    private readonly ISubscriberViewModelMapper subscriberViewModelMapper;
    private readonly ISubscriberExpression<OrganisationUser> subscriberExpression;

    public OrganisationSubscriberServiceProvider(OrganisationUserService userService,
        ISubscriberViewModelMapper subscriberViewModelMapper,
        ISubscriberExpression<OrganisationUser> subscriberExpression)
    {
        this.userService = userService ?? throw new ArgumentNullException(nameof(userService));
        this.subscriberViewModelMapper = subscriberViewModelMapper ?? throw new ArgumentNullException(nameof(subscriberViewModelMapper));
        this.subscriberExpression = subscriberExpression ?? throw new ArgumentNullException(nameof(subscriberExpression));
    }

    public async Task<ServiceResult<AccountRegistrationResult>> AddSubscriber(SubscriberViewModel model)
    {
        // Pre-filled so that callers always receive a non-null Data object, even when no user is
        // created.
        ServiceResult<AccountRegistrationResult> result = new() { Data = new AccountRegistrationResult() };

        User user = subscriberViewModelMapper.Map(model);

        // Any password in the view model is overwritten by a generated code. The salt comes from
        // GetOTPCode(8).
        user.UserPassword.Password = Utilities.PasswordUtility.GetSecurePasswordCode();
        user.UserPassword.PasswordSalt = Utilities.OtpUtility.GetOTPCode(8);

        // Lock the password to ensure that the user does not use it
        user.UserPassword.PasswordLocked = true;

        // Ensure the user account is not activated
        // and locked to ensure only the code sent
        // via email can activate the account
        user.UserAccount!.AccountActivated = false;
        user.UserAccount.AccountLocked = true;

        // If the mapper returns a plain User, nothing is created and the pre-filled empty result
        // is returned.
        if (user is OrganisationUser _orgUser)
        {
            ServiceResult<Guid> serviceResult = await userService.CreateAsync(_orgUser);
            // Takes the service's status but keeps the empty registration object as Data, which
            // the success branch then fills in.
            result = serviceResult.CloneTo(result.Data);

            if (serviceResult.Succeeded)
            {
                // Read back from the saved entity; an empty string is used when no activation code
                // is present.
                result.Data!.AuthenticationCode = _orgUser?.UserAccount?.ActivationCode ?? string.Empty;
                result.Data!.Result = serviceResult.Succeeded;
                result.Data!.Email = _orgUser?.Email ?? string.Empty;
                // For example, "Ana" and "Ruiz" give "Ana Ruiz". Null names still leave the
                // separating space.
                result.Data!.FullName = _orgUser?.FirstName + " " + _orgUser?.LastName;
                // The returned Id is the UserAccount's id, not the user's own id.
                result.Data!.Id = _orgUser?.UserAccount?.Id ?? Guid.Empty;
            }
        }

        return result;
    }

    public async Task<ServiceResult<SubscriberViewModel>> FetchSubscriber(Guid id)
    {
        // Matches only when the given id belongs to a user who is their own organisation's admin.
        // An ordinary member's id finds no row.
        ServiceResult<OrganisationUser> result = await userService.GetAsync(x => x.Id == id && x.Organisation.ManagementTeam.AdminUserId == id,
			subscriberExpression.Include);
        
        // On success, the mapper converts the entity back into a view model.
        return result.CloneFrom<OrganisationUser, SubscriberViewModel>(subscriberViewModelMapper.Map);
    }

    /// <summary>
    /// Lists only users who are their own organisation's admin, 20 per page, matching a non-empty
    /// filter in the organisation's name or the admin's names or email. Page defaults to 1 when null.
    /// </summary>
    public async Task<ServiceResult<IPaginate<SubscriberViewModel>>> FetchSubscribers(int? page, string? filter)
    {
        // The filter is an expression tree, so EF Core translates IsNullOrEmpty and Contains into
        // SQL. Letter case therefore follows the database collation.
        var operationParameter = FetchPagedOperation<OrganisationUser>.BuildParameter(
            new CRUDRepositoryParameter<OrganisationUser>
            {
                Filter = x => x.Organisation.ManagementTeam.AdminUserId == x.Id && (string.IsNullOrEmpty(filter)
                    || x.Organisation.Name.Contains(filter) || x.FirstName.Contains(filter) || x.LastName.Contains(filter) || x.Email.Contains(filter)),
                Include = subscriberExpression.Include
            }, page ?? 1, 20);

        ServiceResult<IPaginate<OrganisationUser>> result = await userService.GetAsync(operationParameter);

        // Maps each entity on the page through the same mapper.
        return result.CloneFromList<OrganisationUser, SubscriberViewModel>(subscriberViewModelMapper.Map);
    }

    public async Task<ServiceResult<bool>> PatchSubscriber(Guid id, SubscriberViewModel model)
    {
        // The mapped user is only a source of new values; it is never saved itself.
        User user = subscriberViewModelMapper.Map(model);

        // Unlike FetchSubscriber, this looks up any organisation user by id, whether or not they
        // are an admin.
        ServiceResult<OrganisationUser> userEntity = await userService.GetAsync(x => x.Id == id, 
			subscriberExpression.Include);
        if (!userEntity.Succeeded)
        {
            // Returns false while carrying the lookup's failure status.
            return userEntity.CloneTo(false);
        }

        var patch = new JsonPatchDocument<OrganisationUser>();

        // If the mapper does not yield an OrganisationUser, the patch stays empty and PatchAsync
        // receives no operations.
        if (user is OrganisationUser _orgUser)
        {
            patch.Replace(x => x.FirstName, user.FirstName);
            patch.Replace(x => x.LastName, user.LastName);

            // The mapper must have set UserAccount, UserPassword and Organisation, or these reads
            // throw NullReferenceException.
            patch.Replace(x => x.UserAccount.AccountActivated, user.UserAccount.AccountActivated);
            patch.Replace(x => x.UserAccount.AccountLocked, user.UserAccount.AccountLocked);
            patch.Replace(x => x.UserPassword.PasswordLocked, user.UserPassword.PasswordLocked);
            patch.Replace(x => x.Organisation!.Name, _orgUser.Organisation!.Name);
        }

        // The nested paths need UserAccount, UserPassword and Organisation loaded on the entity,
        // which the include expression provides.
        return await userService.PatchAsync(userEntity.Data!, patch);
    }
}
