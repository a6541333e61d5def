// Stand-in for the LANBERO.Subscriptions.Plans library (not served by any registry): view models of a contract, its term and its plan.
using LANBERO.Subscriptions.Plans.SQL.Entities;

namespace LANBERO.Subscriptions.Plans.ViewModels;

public class ContractViewModel
{
    public Guid Id { get; set; }
    public Guid PlanId { get; set; }
    public bool AutoRenew { get; set; }
    public BillingType BillingTypeId { get; set; }
    public ContractStatus ContractStatusId { get; set; }
    public DateTimeOffset? StartDate { get; set; }
    public DateTimeOffset? NextRenewDate { get; set; }
    public decimal SubscriptionFee { get; set; }
    public int Version { get; set; }
    public ContractTermViewModel CurrentTerm { get; set; }
    public PlanViewModel Plan { get; set; }
}

public class ContractTermViewModel
{
    public Guid Id { get; set; }
    public Guid PlanId { get; set; }
    public decimal SubscriptionFee { get; set; }
    public DateTimeOffset StartDate { get; set; }
    public DateTimeOffset EndDate { get; set; }
    public BillingType BillingTypeId { get; set; }
}

public class PlanViewModel
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
    public decimal SubscriptionFee { get; set; }
}
