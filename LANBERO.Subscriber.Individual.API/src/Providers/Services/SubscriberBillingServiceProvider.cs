/*
 * Fetches the signed-in user's subscriber contract for several purposes. Each method builds a
 * single-fetch parameter for SubscriberContractService with the contract join context, a filter on
 * the session subject and newest-first ordering. The methods differ only in the status filter and
 * in whether the plan is loaded. Each returns the service result re-typed as Contract.
 */
using LANBERO.Subscriptions.Plans.Providers.Helpers;
using LANBERO.Subscriptions.Plans.Providers.Services.Interfaces;
using LANBERO.Subscriptions.Plans.SQL.Entities;
using LANBERO.Subscriber.Individual.Services;
using LANBERO.Subscriber.Individual.SQL.Entities;
using Data.SQL.Client.Operations;
using Data.SQL.Client.Operations.Parameters;
using DataContext.Shared.Library.CRUD;
using Microsoft.EntityFrameworkCore;
using ServiceUtility.Models;
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using LANBERO.Subscriber;
using LANBERO.Subscriber.UserSession;
using LANBERO.Subscriber.Extensions;

namespace LANBERO.Subscriber.Individual.API.Providers.Services
{
    public class SubscriberBillingServiceProvider : IBillingServiceProvider
    {
        private readonly SubscriberContractService contractService;

        public SubscriberBillingServiceProvider(SubscriberContractService contractService)
        {
            this.contractService = contractService ?? throw new ArgumentNullException(nameof(contractService));
        }
        public async Task<ServiceResult<Contract>> Get()
        {
            // Matches every contract of the current session's subject, whatever its status.
            Expression<Func<SubscriberContract, bool>> filter = x => x.UserId == IdentityUserSession.Context.Subject();
            // Ordering by CreatedAtUTC descending puts the latest contract first. For example,
            // given an older Active contract and a newer Pending_Cancel one, Get sees the
            // Pending_Cancel contract first. Only this method's Include loads the Plan together
            // with the contract.
            FetchOperationParameter<SubscriberContract> parameter = FetchSingleOperation<SubscriberContract>.BuildParameter(
                new CRUDRepositoryParameter<SubscriberContract>
                {
                    JoinContext = ContractJoinContextHelper.JoinContext(contractService),
                    Filter = filter,
                    OrderBy = x => x.OrderByDescending(y => y.CreatedAtUTC),
                    Include = x => x.Include(y => y.Plan),
                });

            // The join context comes from ContractJoinContextHelper for this same service, as in
            // the other three methods.
            ServiceResult<SubscriberContract> contractResult = await contractService.GetAsync(parameter);
            // CloneTo re-types the result to ServiceResult<Contract>, passing the
            // SubscriberContract data on as its base type Contract.
            return contractResult.CloneTo<Contract>(contractResult.Data);
        }

        public async Task<ServiceResult<Contract>> GetForCancelling()
        {
            // Excludes Cancelled and Pending_Cancel contracts. In the same example, with an older
            // Active and a newer Pending_Cancel contract, this returns the Active one, the newest
            // contract that is neither cancelled nor pending cancellation.
            Expression<Func<SubscriberContract, bool>> filter = x => x.UserId == IdentityUserSession.Context.Subject()
                && (x.ContractStatusId != ContractStatus.Cancelled && x.ContractStatusId != ContractStatus.Pending_Cancel);
            FetchOperationParameter<SubscriberContract> parameter = FetchSingleOperation<SubscriberContract>.BuildParameter(
                new CRUDRepositoryParameter<SubscriberContract>
                {
                    JoinContext = ContractJoinContextHelper.JoinContext(contractService),
                    Filter = filter,
                    OrderBy = x => x.OrderByDescending(y => y.CreatedAtUTC)
                });

            ServiceResult<SubscriberContract> contractResult = await contractService.GetAsync(parameter);
            return contractResult.CloneTo<Contract>(contractResult.Data);
        }

        public async Task<ServiceResult<Contract>> GetForRestore()
        {
            // Matches only Pending_Cancel contracts and so mirrors GetForCancelling. In the same
            // example it returns the newer Pending_Cancel contract and ignores the Active one.
            Expression<Func<SubscriberContract, bool>> filter = x => x.UserId == IdentityUserSession.Context.Subject() && x.ContractStatusId == ContractStatus.Pending_Cancel;
            FetchOperationParameter<SubscriberContract> parameter = FetchSingleOperation<SubscriberContract>.BuildParameter(
                new CRUDRepositoryParameter<SubscriberContract>
                {
                    JoinContext = ContractJoinContextHelper.JoinContext(contractService),
                    Filter = filter,
                    OrderBy = x => x.OrderByDescending(y => y.CreatedAtUTC),
                });

            ServiceResult<SubscriberContract> contractResult = await contractService.GetAsync(parameter);
            return contractResult.CloneTo<Contract>(contractResult.Data);
        }

        public async Task<ServiceResult<Contract>> GetForUpdate()
        {
            // Uses the same status filter as GetForCancelling. Given the same data, both methods
            // therefore fetch the same contract for a user.
            Expression<Func<SubscriberContract, bool>> filter = x => x.UserId == IdentityUserSession.Context.Subject()
                && (x.ContractStatusId != ContractStatus.Cancelled && x.ContractStatusId != ContractStatus.Pending_Cancel);
            FetchOperationParameter<SubscriberContract> parameter = FetchSingleOperation<SubscriberContract>.BuildParameter(
                new CRUDRepositoryParameter<SubscriberContract>
                {
                    JoinContext = ContractJoinContextHelper.JoinContext(contractService),
                    Filter = filter,
                    OrderBy = x => x.OrderByDescending(y => y.CreatedAtUTC),
                });

            ServiceResult<SubscriberContract> contractResult = await contractService.GetAsync(parameter);
            return contractResult.CloneTo<Contract>(contractResult.Data);
        }
    }
}
