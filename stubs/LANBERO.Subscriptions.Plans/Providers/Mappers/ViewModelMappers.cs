// Stand-in for the LANBERO.Subscriptions.Plans library (not served by any registry): the library's own contract, term and plan mappers (a null view yields a new one).
using LANBERO.Subscriptions.Plans.Providers.Mappers.Interfaces;
using LANBERO.Subscriptions.Plans.Services.Interfaces;
using LANBERO.Subscriptions.Plans.SQL.Entities;
using LANBERO.Subscriptions.Plans.ViewModels;

namespace LANBERO.Subscriptions.Plans.Providers.Mappers;

public class ContractTermViewModelMapper : IContractTermViewModelMapper
{
    public ContractTermViewModel Map(ContractTerm model, ContractTermViewModel view)
    {
        view ??= new ContractTermViewModel();
        if (model == null)
        {
            return view;
        }

        view.Id = model.Id;
        view.PlanId = model.PlanId;
        view.SubscriptionFee = model.SubscriptionFee;
        view.StartDate = model.StartDate;
        view.EndDate = model.EndDate;
        view.BillingTypeId = model.BillingTypeId;
        return view;
    }
}

public class PlanViewModelMapper : IPlanViewModelMapper
{
    public PlanViewModel Map(Plan model, PlanViewModel view)
    {
        view ??= new PlanViewModel();
        if (model == null)
        {
            return view;
        }

        view.Id = model.Id;
        view.Name = model.Name;
        view.Description = model.Description;
        view.SubscriptionFee = model.SubscriptionFee;
        return view;
    }
}

/// <summary>
/// The library's contract mapper: the entity comes from the program's contract builder, so each
/// subscriber mode stores its own kind of contract.
/// </summary>
public class ContractViewModelMapper : IContractViewModelMapper
{
    private readonly IContractBuilder contractBuilder;
    private readonly IContractTermViewModelMapper contractTermViewModelMapper;
    private readonly IPlanViewModelMapper planViewModelMapper;

    public ContractViewModelMapper(IContractBuilder contractBuilder, IContractTermViewModelMapper contractTermViewModelMapper, IPlanViewModelMapper planViewModelMapper)
    {
        this.contractBuilder = contractBuilder;
        this.contractTermViewModelMapper = contractTermViewModelMapper;
        this.planViewModelMapper = planViewModelMapper;
    }

    public ContractViewModel Map(Contract model, ContractViewModel view)
    {
        view ??= new ContractViewModel();
        if (model == null)
        {
            return view;
        }

        view.Id = model.Id;
        view.PlanId = model.PlanId;
        view.AutoRenew = model.AutoRenew;
        view.BillingTypeId = model.BillingTypeId;
        view.ContractStatusId = model.ContractStatusId;
        view.StartDate = model.StartDate;
        view.NextRenewDate = model.NextRenewDate;
        view.SubscriptionFee = model.SubscriptionFee;
        view.Version = model.Version;
        view.CurrentTerm = model.CurrentTerm == null ? view.CurrentTerm : contractTermViewModelMapper.Map(model.CurrentTerm, view.CurrentTerm);
        view.Plan = model.Plan == null ? view.Plan : planViewModelMapper.Map(model.Plan, view.Plan);
        return view;
    }

    public ContractViewModel Map(Contract model) => Map(model, null);

    public Contract Map(ContractViewModel view)
    {
        var contract = contractBuilder.BuildContract();
        contract.PlanId = view.PlanId;
        contract.AutoRenew = view.AutoRenew;
        contract.BillingTypeId = view.BillingTypeId;
        contract.ContractStatusId = view.ContractStatusId;
        contract.StartDate = view.StartDate;
        contract.NextRenewDate = view.NextRenewDate;
        contract.SubscriptionFee = view.SubscriptionFee;
        contract.ContractTerms = new List<ContractTerm>();
        return contract;
    }
}
