// Stand-in for the LANBERO.Subscriptions.Plans library (not served by any registry): the billing and contract provider interfaces each subscriber mode implements.
using LANBERO.Subscriptions.Plans.SQL.Entities;
using LANBERO.Subscriptions.Plans.ViewModels;
using ServiceUtility.Models;

namespace LANBERO.Subscriptions.Plans.Providers.Services.Interfaces;

public interface IBillingServiceProvider
{
    Task<ServiceResult<Contract>> Get();
    Task<ServiceResult<Contract>> GetForCancelling();
    Task<ServiceResult<Contract>> GetForRestore();
    Task<ServiceResult<Contract>> GetForUpdate();
}

public interface IContractServiceProvider
{
    Task<ServiceResult<bool>> AddContract2(ContractViewModel model);
    Task<ServiceResult<bool>> CancelContract(ContractViewModel model, Contract contract);
    Task<ServiceResult<bool>> CancelContractChanges(ContractViewModel model, Contract contract);
    Task<ServiceResult<bool>> RestoreContract(ContractViewModel model, Contract contract);
}
