/*
 * Resolves tiered organisation users for authentication, querying NTierOrganisationUserService
 * with the filter and include that the shared IUserAuthenticationExpression supplies. A username
 * lookup first sets the auth filter on that expression and then reads it. An id lookup reuses only
 * the include and builds a small view model from the user's organisation.
 */
using Microsoft.EntityFrameworkCore;
using ServiceUtility.Models;
using LANBERO.Subscriber.Individual.API.Providers.QueryExpressions.Interfaces;
using LANBERO.Subscriber.Individual.API.Providers.Services.Interfaces;
using LANBERO.Subscriber.Individual.Models.DTO;
using LANBERO.Subscriber.Individual.Models.ViewModels;
using LANBERO.Subscriber.Individual.SQL.Entities;
using LANBERO.Subscriber.TieredOrganisations.Enums;
using LANBERO.Subscriber.TieredOrganisations.Services;
using LANBERO.Subscriber.TieredOrganisations.SQL.Entities;
using LANBERO.Subscriber.TieredOrganisations.ViewModels;

namespace LANBERO.Subscriber.TieredOrganisations.Providers
{
	public class NTierOrganisationAuthUserFetchService : IAuthUserFetchService
	{
		private readonly NTierOrganisationUserService userService;
		/// <summary>
		/// Shared between both lookups. Its Filter is mutated by SetAuthFilter, so Filter is only
		/// meaningful after that call.
		/// </summary>
		private readonly IUserAuthenticationExpression<NTierOrganisationUser> userAuthenticationExpression;

		public NTierOrganisationAuthUserFetchService(NTierOrganisationUserService userService,
			IUserAuthenticationExpression<NTierOrganisationUser> userAuthenticationExpression)
		{
			this.userService = userService ?? throw new ArgumentNullException(nameof(userService));
			this.userAuthenticationExpression = userAuthenticationExpression ?? throw new ArgumentNullException(nameof(userAuthenticationExpression));
		}

		/// <summary>
		/// Fetches AuthUser.
		/// </summary>
		/// <param name="userCredentialDto">The user Credential Dto.</param>
		/// <returns>The user found for the credentials.</returns>
		public async Task<ServiceResult<User>> GetUser(UserCredentialDto userCredentialDto)
		{
			// Must run before Filter is read on the next line. Otherwise the query would use
			// whatever filter an earlier call left behind.
			userAuthenticationExpression.SetAuthFilter(userCredentialDto.UserName);

			var resultSet = await userService.GetAsync(userAuthenticationExpression.Filter,
				userAuthenticationExpression.Include);

			return resultSet.CloneTo<User>(resultSet.Data);
		}

		/// <summary>
		/// Fetches a view model of a user by Id.
		/// </summary>
		/// <param name="id">The user id.</param>
		/// <returns>A basic user view model.</returns>
		public async Task<ServiceResult<BasicUserViewModel>> GetUser(Guid id)
		{
			// Builds its own id predicate and reuses the authentication include, presumably so
			// Organisation and its ManagementTeam are loaded for the mapping below.
			var baseUser = await userService.GetAsync(x => x.Id == id, userAuthenticationExpression.Include);

			if (baseUser.Data != null)
			{
				// Users whose organisation is not a tiered organisation fall through to the
				// default result.
				var testOrganisation = baseUser.Data.Organisation as NTierOrganisation;

				if (testOrganisation != null)
				{
					return baseUser.CloneTo<BasicUserViewModel>(new TieredOrganisationUserViewModel()
					{
						Id = baseUser.Data.Id,
						AdminUserId = testOrganisation.ManagementTeam.AdminUserId,
						OrganisationTypeId = testOrganisation.SubscriberTypeId,
						ParentCompanyId = testOrganisation.ParentCompanyId,
						OrganisationId = testOrganisation.Id
					});
				}
			}

			// Reached when no user was found or the organisation is not tiered. The service result
			// is still cloned but carries no view model.
			return baseUser.CloneTo<BasicUserViewModel>(default);
		}
	}
}
