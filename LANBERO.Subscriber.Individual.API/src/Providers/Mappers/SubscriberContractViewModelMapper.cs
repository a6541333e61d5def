/*
 * Maps between contract entities and contract view models in both directions. When mapping to a
 * view model, the nested term and plan are handed to their own injected mappers. When mapping back
 * to an entity, a new subscriber contract is built from the flat fields only.
 */
using LANBERO.Subscriber.Individual.SQL.Entities;
using LANBERO.Subscriptions.Plans.Providers.Mappers.Interfaces;
using LANBERO.Subscriptions.Plans.SQL.Entities;
using LANBERO.Subscriptions.Plans.ViewModels;

namespace LANBERO.Subscriber.Individual.API.Providers.Mappers;

public class SubscriberContractViewModelMapper : IContractViewModelMapper
{
    private readonly IContractTermViewModelMapper contractTermViewModelMapper;
    private readonly IPlanViewModelMapper planViewModelMapper;

    public SubscriberContractViewModelMapper(IContractTermViewModelMapper contractTermViewModelMapper, IPlanViewModelMapper planViewModelMapper)
    {
        this.contractTermViewModelMapper = contractTermViewModelMapper;
        this.planViewModelMapper = planViewModelMapper;
    }

    /// <summary>
    /// Fills the given view, or a new one if none is given. A null model returns that view
    /// unchanged, so the caller always gets a non-null result.
    /// </summary>
    public ContractViewModel Map(Contract model, ContractViewModel view)
    {
        if (view == null)
        {
            view = new ContractViewModel();
        }

        if (model == null)
        {
            return view;
        }

        view.AutoRenew = model.AutoRenew;
        view.BillingTypeId = model.BillingTypeId;
        view.ContractStatusId = model.ContractStatusId;
        view.Id = model.Id;
        view.NextRenewDate = model.NextRenewDate;
        view.PlanId = model.PlanId;
        view.StartDate = model.StartDate;
        view.SubscriptionFee = model.SubscriptionFee;
        view.Version = model.Version;

        if (model.CurrentTerm != null)
        {
            // The existing nested view is passed as the target so the term mapper can fill it.
            // When the entity has no term, the view keeps whatever term it already held.
            view.CurrentTerm = contractTermViewModelMapper.Map(model.CurrentTerm, view.CurrentTerm);
        }

        if (model.Plan != null)
        {
            view.Plan = planViewModelMapper.Map(model.Plan, view.Plan);
        }

        return view;
    }

    /// <summary>
    /// Passes null as the target, so a fresh view model is always created.
    /// </summary>
    public ContractViewModel Map(Contract model)
        => Map(model, null);

    public Contract Map(ContractViewModel view)
    {
        // Only the listed fields are copied. Id, Version, CurrentTerm and Plan stay at their
        // defaults, and the term list starts empty.
        var entity = new SubscriberContract
        {
            BillingTypeId = view.BillingTypeId,
            NextRenewDate = view.NextRenewDate,
            AutoRenew = view.AutoRenew,
            ContractStatusId = view.ContractStatusId,
            PlanId = view.PlanId,
            StartDate = view.StartDate,
            SubscriptionFee = view.SubscriptionFee,
            ContractTerms = new List<ContractTerm>()
        };

        return entity;
    }
}
