// Stand-in for the LANBERO.Subscriptions.Plans library (not served by any registry): the library's own term and plan mappers (a null view yields a new one).
using LANBERO.Subscriptions.Plans.Providers.Mappers.Interfaces;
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
