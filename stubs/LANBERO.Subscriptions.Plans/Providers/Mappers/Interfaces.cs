// Stand-in for the LANBERO.Subscriptions.Plans library (not served by any registry): mapper interfaces between contract entities and their view models.
using LANBERO.Subscriptions.Plans.SQL.Entities;
using LANBERO.Subscriptions.Plans.ViewModels;

namespace LANBERO.Subscriptions.Plans.Providers.Mappers.Interfaces;

public interface IContractViewModelMapper
{
    ContractViewModel Map(Contract model, ContractViewModel view);
    ContractViewModel Map(Contract model);
    Contract Map(ContractViewModel view);
}

public interface IContractTermViewModelMapper
{
    ContractTermViewModel Map(ContractTerm model, ContractTermViewModel view);
}

public interface IPlanViewModelMapper
{
    PlanViewModel Map(Plan model, PlanViewModel view);
}
