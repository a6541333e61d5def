/*
 * Reads the billing contract of the organisation in the current user session, in four variants
 * that differ only in their status filter and what they load. Each variant builds a single-fetch
 * parameter ordered by CreatedAtUTC descending, so the newest matching contract is the one
 * returned. Get applies no status filter and loads the Plan. GetForCancelling and GetForUpdate
 * skip Canceled and Expired contracts, and GetForRestore only matches Canceled ones. GetForUpdate
 * also loads the terms with their plans and picks the current term before the result is copied
 * into a Contract result.
 */
using System.Linq.Expressions;
using Data.SQL.Client.Operations;
using DataContext.Shared.Library.CRUD;
using Microsoft.EntityFrameworkCore;
using ServiceUtility.Models;
using LANBERO.Subscriber.Organisations.Models.Extensions;
using LANBERO.Subscriber.Organisations.Services;
using LANBERO.Subscriber.Organisations.SQL.Entities;
using LANBERO.Subscriber.UserSession;
using LANBERO.Subscriptions.Plans.Contexts;
using LANBERO.Subscriptions.Plans.Providers.Helpers;
using LANBERO.Subscriptions.Plans.Providers.Services.Interfaces;
using LANBERO.Subscriptions.Plans.SQL.Entities;
using Utilities;

namespace LANBERO.Subscriber.Organisations.API.Providers.Services
{
    public class OrganisationBillingServiceProvider : IBillingServiceProvider
    {
        private readonly OrganisationContractService contractService;
        public OrganisationBillingServiceProvider(OrganisationContractService contractService)
        {
            this.contractService = contractService ?? throw new ArgumentNullException(nameof(contractService));
        }

        public async Task<ServiceResult<Contract>> Get()
        {
            // The organisation id comes from the identity context of the current session, which
            // scopes every query here to the caller's organisation.
            Expression<Func<OrganisationContract, bool>> orgPredicate = x => x.OrganisationId == IdentityUserSession.Context.OrganisationId();

            // The descending CreatedAtUTC ordering puts the most recently created contract first,
            // so the single fetched row is the newest match.
            var fetchParameter = FetchSingleOperation<OrganisationContract>.BuildParameter(new CRUDRepositoryParameter<OrganisationContract>()
            {
                JoinContext = ContractJoinContextHelper.JoinContext(contractService),
                Filter = orgPredicate,
                OrderBy = x => x.OrderByDescending(y => y.CreatedAtUTC),
                Include = x => x.Include(y => y.Plan)
            });

            var resultSet = await contractService.GetAsync(fetchParameter);

            return resultSet.CloneTo<Contract>(resultSet.Data);
        }

        public async Task<ServiceResult<Contract>> GetForCancelling()
        {
            // Only contracts that are neither Canceled nor Expired qualify, so a lapsed contract
            // is never offered for cancelling.
            Expression<Func<OrganisationContract, bool>> orgPredicate = x => x.OrganisationId == IdentityUserSession.Context.OrganisationId()
                                                                        && x.ContractStatusId != UserContractStatus.Canceled
                                                                        && x.ContractStatusId != UserContractStatus.Expired;

            var fetchParameter = FetchSingleOperation<OrganisationContract>.BuildParameter(new CRUDRepositoryParameter<OrganisationContract>()
            {
                JoinContext = ContractJoinContextHelper.JoinContext(contractService),
                Filter = orgPredicate,
                OrderBy = x => x.OrderByDescending(y => y.CreatedAtUTC)
            });

            var resultSet = await contractService.GetAsync(fetchParameter);

            return resultSet.CloneTo<Contract>(resultSet.Data);
        }

        public async Task<ServiceResult<Contract>> GetForRestore()
        {
            // Only a Canceled contract can be restored. Expired contracts are not matched.
            Expression<Func<OrganisationContract, bool>> orgPredicate = x => x.OrganisationId == IdentityUserSession.Context.OrganisationId()
                                                                        && x.ContractStatusId == UserContractStatus.Canceled;

            var fetchParameter = FetchSingleOperation<OrganisationContract>.BuildParameter(new CRUDRepositoryParameter<OrganisationContract>()
            {
                JoinContext = ContractJoinContextHelper.JoinContext(contractService),
                Filter = orgPredicate,
                OrderBy = x => x.OrderByDescending(y => y.CreatedAtUTC)
            });

            var resultSet = await contractService.GetAsync(fetchParameter);

            return resultSet.CloneTo<Contract>(resultSet.Data);
        }

        public async Task<ServiceResult<Contract>> GetForUpdate()
        {
            Expression<Func<OrganisationContract, bool>> orgPredicate = x => x.OrganisationId == IdentityUserSession.Context.OrganisationId()
                                                                        && x.ContractStatusId != UserContractStatus.Expired
                                                                        && x.ContractStatusId != UserContractStatus.Canceled;

            // Unlike the other three queries, no JoinContext is set here. Instead, the terms and
            // their plans are loaded through Include so CurrentTerm can be chosen below.
            var fetchParameter = FetchSingleOperation<OrganisationContract>.BuildParameter(new CRUDRepositoryParameter<OrganisationContract>()
            {
                Filter = orgPredicate,
                Include = x => x.Include(y => y.ContractTerms)
                                .ThenInclude(y => y.Plan),
                OrderBy = x => x.OrderByDescending(y => y.CreatedAtUTC)
            });

            var resultSet = await contractService.GetAsync(fetchParameter);

            if (resultSet.Data is not null)
            {
                // When ContractTerms is null, the null-conditional comparison is false, so
                // CurrentTerm is left untouched.
                if (resultSet.Data.ContractTerms?.Count > 0)
                {
                    // The current term is the one whose EndDate equals the parent contract's
                    // NextRenewDate, reached through each term's Contract navigation. For example,
                    // with three terms where only the last ends on NextRenewDate, that last term
                    // is chosen. CurrentTerm becomes null if none matches.
                    resultSet.Data.CurrentTerm = resultSet.Data.ContractTerms
                                                              .FirstOrDefault(x => x.EndDate == x.Contract.NextRenewDate);
                }
            }

            return resultSet.CloneTo<Contract>(resultSet.Data);
        }
    }
}
