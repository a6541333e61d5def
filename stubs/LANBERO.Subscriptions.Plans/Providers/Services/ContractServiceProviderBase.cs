// Stand-in for the LANBERO.Subscriptions.Plans library (not served by any registry): cancels, restores and drops pending changes of a stored contract.
using LANBERO.Subscriptions.Plans.Providers.Mappers.Interfaces;
using LANBERO.Subscriptions.Plans.Services;
using LANBERO.Subscriptions.Plans.SQL.Entities;
using LANBERO.Subscriptions.Plans.ViewModels;
using Microsoft.EntityFrameworkCore;
using ServiceUtility.Models;

namespace LANBERO.Subscriptions.Plans.Providers.Services;

public class ContractServiceProviderBase<T> where T : Contract
{
    protected readonly ContractServiceBase<T> contractService;
    protected readonly ContractTermService contractTermService;
    protected readonly IContractViewModelMapper contractViewModelMapper;

    public ContractServiceProviderBase(ContractServiceBase<T> contractService, ContractTermService contractTermService, IContractViewModelMapper contractViewModelMapper)
    {
        this.contractService = contractService ?? throw new ArgumentNullException(nameof(contractService));
        this.contractTermService = contractTermService ?? throw new ArgumentNullException(nameof(contractTermService));
        this.contractViewModelMapper = contractViewModelMapper ?? throw new ArgumentNullException(nameof(contractViewModelMapper));
    }

    /// <summary>Hook for a new contract; does nothing here.</summary>
    protected virtual void HandleAdd(Contract contract) { }

    /// <summary>Hook run on a contract just before a change to it is saved; does nothing here.</summary>
    protected virtual void HandleUpdate(Contract contract) { }

    /// <summary>Turns auto renewal off: the contract runs to its renewal date as Pending_Cancel.</summary>
    public virtual async Task<ServiceResult<bool>> CancelContract(ContractViewModel model, T contract)
    {
        if (contract == null)
        {
            return NoContract();
        }

        contract.AutoRenew = false;
        contract.ContractStatusId = ContractStatus.Pending_Cancel;
        return await SaveAsync(contract);
    }

    /// <summary>
    /// Drops what is pending: terms that have not started yet are deleted, the contract takes the
    /// plan, fee, billing type and renewal date of its latest remaining term, and stays (or is
    /// again) Active; a pending cancellation is undone too (auto renewal back on).
    /// </summary>
    public virtual async Task<ServiceResult<bool>> CancelContractChanges(ContractViewModel model, T contract)
    {
        if (contract == null)
        {
            return NoContract();
        }

        var termSet = contractTermService.GetDbSet<ContractTerm>();
        var terms = await termSet.Where(x => x.ContractId == contract.Id).ToListAsync();
        var now = DateTimeOffset.UtcNow;
        var pending = terms.Where(x => x.StartDate > now).ToList();

        foreach (var term in pending)
        {
            contract.ContractTerms?.Remove(term);
            termSet.Remove(term);
        }

        var current = terms.Except(pending).OrderByDescending(x => x.EndDate).FirstOrDefault();
        if (current != null)
        {
            current.Plan ??= await contractTermService.GetDbSet<Plan>().FindAsync(current.PlanId);
            contract.Plan = current.Plan;
            contract.PlanId = current.PlanId;
            contract.SubscriptionFee = current.SubscriptionFee;
            contract.BillingTypeId = current.BillingTypeId;
            contract.NextRenewDate = current.EndDate;
            contract.CurrentTerm = current;
        }

        if (contract.ContractStatusId == ContractStatus.Pending_Cancel)
        {
            contract.AutoRenew = true;
        }

        contract.ContractStatusId = ContractStatus.Active;
        return await SaveAsync(contract);
    }

    /// <summary>Undoes a cancellation: Active again, auto renewal on.</summary>
    public virtual async Task<ServiceResult<bool>> RestoreContract(ContractViewModel model, T contract)
    {
        if (contract == null)
        {
            return NoContract();
        }

        contract.AutoRenew = true;
        contract.ContractStatusId = ContractStatus.Active;
        return await SaveAsync(contract);
    }

    private async Task<ServiceResult<bool>> SaveAsync(T contract)
    {
        HandleUpdate(contract);
        ServiceResult<Guid> result = await contractService.CreateAsync(contract);
        return result.CloneTo(result.Succeeded);
    }

    private static ServiceResult<bool> NoContract()
        => new ServiceResult<bool>().AddError(new ServiceResultError { Code = "ContractNotFound", Description = "No contract was given." });
}
