/*
 * Handles subscriber operations for tiered organisations on top of NTierOrganisationUserService:
 * registration, fetching one subscriber or a page of them, and patching. View models become
 * entities through the mapper, and results are turned back into view models with the same mapper
 * through CloneFrom and CloneFromList. Queries use the injected expression's Include delegate for
 * eager loading. The paged query also joins a projection holding each organisation's
 * sub-organisation and user counts. Both fetch methods return only users who are their
 * organisation's admin and whose organisation has no parent company.
 */
using DataContext.Shared.Library.Extensions;
using LANBERO.Subscriber.Individual.API.Providers.Mappers.Interfaces;
using LANBERO.Subscriber.Individual.API.Providers.QueryExpressions.Interfaces;
using LANBERO.Subscriber.Individual.API.Providers.Services.Interfaces;
using LANBERO.Subscriber.Individual.Models;
using LANBERO.Subscriber.Individual.Models.ViewModels;
using LANBERO.Subscriber.Individual.Services;
using LANBERO.Subscriber.Individual.SQL.Entities;
using LANBERO.Subscriber.Organisations.SQL.Entities;
using LANBERO.Subscriber.TieredOrganisations.Enums;
using LANBERO.Subscriber.TieredOrganisations.Services;
using LANBERO.Subscriber.TieredOrganisations.SQL.Entities;
using Utilities;
using DataContext.Shared.Library.CRUD;
using DataContext.Shared.Library.Interfaces;
using Data.SQL.Client.Operations;
using Microsoft.AspNetCore.JsonPatch;
using ServiceUtility.Models;
using System.Linq.Expressions;

namespace LANBERO.Subscriber.TieredOrganisations.Providers.Services
{
    public class TieredOrganisationSubscriberServiceProvider :
        ISubscriberServiceProvider
    {
        private readonly NTierOrganisationUserService userService;
        private readonly ISubscriberViewModelMapper subscriberViewModelMapper;
        private readonly ISubscriberExpression<NTierOrganisationUser> subscriberExpression;

        public TieredOrganisationSubscriberServiceProvider(NTierOrganisationUserService userService,
           ISubscriberViewModelMapper subscriberViewModelMapper,
           ISubscriberExpression<NTierOrganisationUser> subscriberExpression)
        {
            // Every dependency is required, so a null one fails when the provider is constructed
            // rather than when it is first used.
            this.userService = userService ?? throw new ArgumentNullException(nameof(userService));
            this.subscriberViewModelMapper = subscriberViewModelMapper ?? throw new ArgumentNullException(nameof(subscriberViewModelMapper));
            this.subscriberExpression = subscriberExpression ?? throw new ArgumentNullException(nameof(subscriberExpression));
        }

        /// <summary>
        /// If the mapped user is not an NTierOrganisationUser, nothing is saved and the initial
        /// result, holding a blank AccountRegistrationResult, is returned.
        /// </summary>
        public async Task<ServiceResult<AccountRegistrationResult>> AddSubscriber(SubscriberViewModel model)
        {
            var result = new ServiceResult<AccountRegistrationResult>
            {
                Data = new AccountRegistrationResult()
            };

            var user = subscriberViewModelMapper.Map(model);
            // A new account starts with a generated password, a locked password and a locked,
            // unactivated account. PatchSubscriber can later replace these flags.
            user.UserPassword.Password = PasswordUtility.GetSecurePasswordCode();
            user.UserPassword.PasswordSalt = OtpUtility.GetOTPCode(8);
            user.UserPassword.PasswordLocked = true;
            user.UserAccount.AccountActivated = false;
            user.UserAccount.AccountLocked = true;

            if (user is NTierOrganisationUser _orgUser)
            {
                var response = await userService.CreateAsync(_orgUser);
                // The result is rebuilt from the create response around the same Data object, so
                // the fields set below end up in the returned value. Those fields are filled only
                // when creation succeeded.
                result = response.CloneTo(result.Data);

                if (response.Succeeded)
                {
                    // The values are read from the entity after CreateAsync has run. An empty
                    // string or Guid.Empty is returned where the account or email is missing.
                    result.Data.AuthenticationCode = _orgUser?.UserAccount?.ActivationCode ?? string.Empty;
                    result.Data.Result = response.Succeeded;
                    result.Data.Email = _orgUser?.Email ?? string.Empty;
                    result.Data.FullName = _orgUser?.FirstName + " " + _orgUser?.LastName;
                    result.Data.Id = _orgUser?.UserAccount?.Id ?? Guid.Empty;
                }
            }

            return result;
        }

        /// <summary>
        /// Matches only when id is both the user's Id and the organisation's admin user id, and the
        /// organisation has no ParentCompanyId. For example, the id of a member who is not the
        /// admin finds nothing.
        /// </summary>
        public async Task<ServiceResult<SubscriberViewModel>> FetchSubscriber(Guid id)
        {
            var result = await userService.GetAsync(
                x => x.Id == id && x.Organisation.ManagementTeam.AdminUserId == id && ((NTierOrganisation)x.Organisation).ParentCompanyId == null,
                subscriberExpression.Include);

            // The entity is mapped back to a SubscriberViewModel by the same mapper that handles
            // input.
            return result.CloneFrom(subscriberViewModelMapper.Map);
        }

        public async Task<ServiceResult<IPaginate<SubscriberViewModel>>> FetchSubscribers(int? page, string filter)
        {
            // Fixed page size of 20; a null page means page 1. A non-empty filter matches a part of
            // the organisation's name or the admin's names or email.
            var parameter = FetchPagedOperation<NTierOrganisationUser>.BuildParameter(
                new CRUDRepositoryParameter<NTierOrganisationUser>
                {
                    Filter = x => x.Organisation.ManagementTeam.AdminUserId == x.Id && ((NTierOrganisation)x.Organisation).ParentCompanyId == null
                        && (string.IsNullOrEmpty(filter) || x.Organisation.Name.Contains(filter) || x.FirstName.Contains(filter) || x.LastName.Contains(filter) || x.Email.Contains(filter)),
                    Include = subscriberExpression.Include,
                    JoinContext = JoinContext()
                },
                page.GetValueOrDefault(1),
                20
                );

            // Each user on the page also carries ClientCount and UsersCount from the join built in
            // JoinContext.
            var result = await userService.GetAsync(parameter);

            return result.CloneFromList(subscriberViewModelMapper.Map);
        }

        /// <summary>
        /// Loads the stored user by id alone, with no admin or top-level check, unlike the fetch
        /// methods, and applies replacements taken from the mapped model. If the lookup fails, that
        /// failure is returned with false as its data. If the mapped model is not an
        /// NTierOrganisationUser, the patch document stays empty and PatchAsync receives no
        /// operations.
        /// </summary>
        public async Task<ServiceResult<bool>> PatchSubscriber(Guid id, SubscriberViewModel model)
        {
            var user = subscriberViewModelMapper.Map(model);

            var response = await userService.GetAsync(
                x => x.Id == id,
                subscriberExpression.Include);
            if (!response.Succeeded)
            {
                return response.CloneTo(false);
            }

            // Only the fields listed below are replaced; every other value on the stored entity is
            // kept. The paths through Organisation, UserAccount and UserPassword rely on the
            // Include delegate having loaded those navigations.
            var jsonPatchDocument = new JsonPatchDocument<NTierOrganisationUser>();

            if (user is NTierOrganisationUser tieredUser)
            {
                jsonPatchDocument.Replace(x => x.FirstName, user.FirstName);
                jsonPatchDocument.Replace(x => x.LastName, user.LastName);
                jsonPatchDocument.Replace(x => x.UserAccount.AccountActivated, user.UserAccount.AccountActivated);
                jsonPatchDocument.Replace(x => x.UserAccount.AccountLocked, user.UserAccount.AccountLocked);
                jsonPatchDocument.Replace(x => x.UserPassword.PasswordLocked, user.UserPassword.PasswordLocked);
                jsonPatchDocument.Replace(x => x.Organisation.Name, tieredUser.Organisation.Name);
                // The casts let the patch paths reach properties declared only on
                // NTierOrganisation.
                jsonPatchDocument.Replace(x => ((NTierOrganisation)x.Organisation).ExternalUserId, ((NTierOrganisation)tieredUser.Organisation).ExternalUserId);
                jsonPatchDocument.Replace(x => ((NTierOrganisation)x.Organisation).SubscriberTypeId, ((NTierOrganisation)tieredUser.Organisation).SubscriberTypeId);
            }

            return await userService.PatchAsync(response.Data, jsonPatchDocument);
        }

        /// <summary>
        /// Joins each user to a projection of its organisation, matching OrganisationId to Id. The
        /// projection holds only Id, ClientCount (the number of sub-organisations) and UsersCount
        /// (the number of users). For example, an organisation with 3 sub-organisations and 12
        /// users gives ClientCount 3 and UsersCount 12 to every user joined to it.
        /// </summary>
        private JoinContextBase<NTierOrganisationUser> JoinContext()
        {
            // Writes the counts into the already loaded organisation rather than replacing it, so
            // its other included data, such as ParentCompany, stays in place.
            Func<NTierOrganisationUser, NTierOrganisation, NTierOrganisationUser> _childCount = (output, input) =>
            {
                ((NTierOrganisation)output.Organisation).ClientCount = input.ClientCount;
                output.Organisation.UsersCount = input.UsersCount;
                return output;
            };

            return new DataContext.EF.Library.Models.JoinContext<NTierOrganisationUser, NTierOrganisation, Guid, NTierOrganisation>
            {
                OuterSelector = x => x.OrganisationId,
                InnerSelector = x => x.Id,
                ResultSelector = (x, h) => _childCount(x, h),
                InnerList = userService.GetDbSet<NTierOrganisation>().Select(c => new NTierOrganisation
                {
                    Id = c.Id,
                    ClientCount = c.SubOrganisations.Count,
                    UsersCount = c.Users.Count
                }),
                Joinselector = x => x
            };
        }
    }
}
