/*
 * Handles subscriber contract operations on top of ContractServiceProviderBase. Adding maps the
 * view model, attaches a first contract term, stamps the current session's user and creates the
 * contract. Cancel, cancel-changes and restore narrow the Contract to SubscriberContract and
 * delegate to the base class. A contract of any other type yields a new, default
 * ServiceResult<bool> without calling anything. The add and update hooks are overridden to do
 * nothing.
 */
using LANBERO.Subscriptions.Plans.Providers.Mappers.Interfaces;
using LANBERO.Subscriptions.Plans.Providers.Services;
using LANBERO.Subscriptions.Plans.Providers.Services.Interfaces;
using LANBERO.Subscriptions.Plans.Services;
using LANBERO.Subscriptions.Plans.SQL.Entities;
using LANBERO.Subscriptions.Plans.ViewModels;
using LANBERO.Subscriber.Individual.Services;
using LANBERO.Subscriber.Individual.SQL.Entities;
using ServiceUtility.Models;
using System;
using System.Threading.Tasks;
using LANBERO.Subscriber;
using LANBERO.Subscriber.UserSession;
using LANBERO.Subscriber.Extensions;

namespace LANBERO.Subscriber.Individual.API.Providers.Services
{
    public class SubscriberContractServiceProvider : ContractServiceProviderBase<SubscriberContract>, IContractServiceProvider
    {
        private readonly SubscriberContractService contractService;
        private readonly IContractViewModelMapper contractViewModelMapper;

        public SubscriberContractServiceProvider(SubscriberContractService contractService, ContractTermService contractTermService, IContractViewModelMapper contractViewModelMapper)
           : base(contractService, contractTermService, contractViewModelMapper)
        {
            this.contractService = contractService;
            this.contractViewModelMapper = contractViewModelMapper;
        }
        public async Task<ServiceResult<bool>> AddContract2(ContractViewModel model)
        {
            Contract contract = contractViewModelMapper.Map(model);
            if (contract is SubscriberContract subscriberContract)
            {
                // The initial term copies plan, fee and billing type, and it runs from StartDate
                // to NextRenewDate. Both dates must have values, because .Value on an empty
                // nullable throws InvalidOperationException.
                subscriberContract.ContractTerms.Add(new ContractTerm
                {
                    Contract = contract,
                    PlanId = contract.PlanId,
                    SubscriptionFee = contract.SubscriptionFee,
                    StartDate = contract.StartDate.Value,
                    EndDate = contract.NextRenewDate.Value,
                    BillingTypeId = model.BillingTypeId
                });
                // UserId is taken from the session subject, not from the model, so the created
                // contract belongs to the caller.
                subscriberContract.UserId = IdentityUserSession.Context.Subject();
                ServiceResult<Guid> result = await contractService.CreateAsync(subscriberContract);

                // Only the success flag of the create result is kept. The new contract's Guid is
                // dropped.
                return result.CloneTo(result.Succeeded);
            }

            return new ServiceResult<bool>();
        }

        public async Task<ServiceResult<bool>> CancelContract(ContractViewModel model, Contract contract)
        {
            // The type test lets these entry points accept any Contract while the base methods
            // receive a SubscriberContract.
            if (contract is SubscriberContract subscriberContract)
            {
                return await base.CancelContract(model, subscriberContract);
            }

            return new ServiceResult<bool>();
        }

        public async Task<ServiceResult<bool>> CancelContractChanges(ContractViewModel model, Contract contract)
        {
            if (contract is SubscriberContract subscriberContract)
            {
                return await base.CancelContractChanges(model, subscriberContract);
            }

            return new ServiceResult<bool>();
        }

        public async Task<ServiceResult<bool>> RestoreContract(ContractViewModel model, Contract contract)
        {
            if (contract is SubscriberContract subscriberContract)
            {
                return await base.RestoreContract(model, subscriberContract);
            }

            return new ServiceResult<bool>();
        }

        /// <summary>
        /// Both base hooks are overridden with empty bodies, adding no subscriber-specific
        /// handling.
        /// </summary>
        protected override void HandleAdd(Contract contract) { }

        protected override void HandleUpdate(Contract contract) { }
    }
}
