/*
 * Adapts the shared contract flow to organisation contracts. AddContract2 maps a view model and,
 * only when the result is an OrganisationContract, adds one opening term and stamps the
 * organisation from the current session. It then saves the contract through
 * OrganisationContractService. The cancel, cancel-changes and restore methods forward to the base
 * implementation only for organisation contracts. Any other contract type gets a freshly
 * constructed result.
 */
using System;
using DataContext.Shared.Library.Extensions;
using System.Threading.Tasks;
using LANBERO.Subscriber.Organisations.Models.Extensions;
using LANBERO.Subscriber.Organisations.SQL.Entities;
using LANBERO.Subscriptions.Plans.Providers.Mappers.Interfaces;
using LANBERO.Subscriptions.Plans.Providers.Services;
using LANBERO.Subscriptions.Plans.Providers.Services.Interfaces;
using LANBERO.Subscriptions.Plans.Services;
using LANBERO.Subscriptions.Plans.SQL.Entities;
using LANBERO.Subscriptions.Plans.ViewModels;
using LANBERO.Subscriber.UserSession;
using LANBERO.Subscriber.Organisations.Services;
using ServiceUtility.Models;

namespace LANBERO.Subscriber.Organisations.API.Providers.Services;

public class OrganisationContractServiceProvider : 
	ContractServiceProviderBase<OrganisationContract>, IContractServiceProvider
{
    private readonly OrganisationContractService contractService;
    private readonly IContractViewModelMapper contractViewModelMapper;

    public OrganisationContractServiceProvider(OrganisationContractService contractService,
        ContractTermService contractTermService,
        IContractViewModelMapper contractViewModelMapper):
		base(contractService, contractTermService, contractViewModelMapper)
    {
        this.contractService = contractService;
        this.contractViewModelMapper = contractViewModelMapper;
    }

    public async Task<ServiceResult<bool>> AddContract2(ContractViewModel model)
    {
        Contract _contract = contractViewModelMapper.Map(model);

        if (_contract is OrganisationContract _orgContract)
        {
            // The single opening term copies plan, fee and dates from the contract, running from
            // StartDate to NextRenewDate. Both dates must be set, or `.Value` throws
            // InvalidOperationException. The billing type comes straight from the view model.
            _contract.ContractTerms.Add(new ContractTerm
            {
                Contract        = _contract,
                PlanId          = _contract.PlanId,
                SubscriptionFee = _contract.SubscriptionFee,
                StartDate       = _contract.StartDate!.Value,
                EndDate         = _contract.NextRenewDate!.Value,
                BillingTypeId   = model.BillingTypeId,
            });

            // The organisation comes from the signed-in user's session rather than from the view
            // model.
            _orgContract.OrganisationId = IdentityUserSession.Context.OrganisationId();

            ServiceResult<Guid> result = await contractService.CreateAsync(_orgContract);

            // Re-wraps the create result with its success flag as the data. The new contract's
            // Guid is not returned.
            return result.CloneTo(result.Succeeded);
        }

        return new();
    }

    public async Task<ServiceResult<bool>> CancelContract(ContractViewModel model, Contract contract)
    {
        if (contract is OrganisationContract _contract)
        {
            // The pattern match gives the generic base method a typed OrganisationContract. The
            // two methods below follow the same shape.
            return await base.CancelContract(model, _contract);
        }

        return new();
    }

    public async Task<ServiceResult<bool>> CancelContractChanges(ContractViewModel model, Contract contract)
    {
        if (contract is OrganisationContract _contract)
        {
            return await base.CancelContractChanges(model, _contract);
        }

        return new();
    }

    public async Task<ServiceResult<bool>> RestoreContract(ContractViewModel model, Contract contract)
    {
        if (contract is OrganisationContract _contract)
        {
            return await base.RestoreContract(model, _contract);
        }

        return new();
    }
}
