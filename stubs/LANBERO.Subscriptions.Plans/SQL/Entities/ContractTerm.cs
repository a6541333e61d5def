// Stand-in for the LANBERO.Subscriptions.Plans library (not served by any registry): one billed period of a contract, on one plan at one fee.
using Data.SQL.Entity;

namespace LANBERO.Subscriptions.Plans.SQL.Entities;

public class ContractTerm : EntityBase
{
    public Guid ContractId { get; set; }
    public Contract Contract { get; set; }
    public Guid PlanId { get; set; }
    public Plan Plan { get; set; }
    public decimal SubscriptionFee { get; set; }
    public DateTimeOffset StartDate { get; set; }
    public DateTimeOffset EndDate { get; set; }
    public BillingType BillingTypeId { get; set; }
}
