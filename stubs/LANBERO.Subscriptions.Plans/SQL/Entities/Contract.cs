// Stand-in for the LANBERO.Subscriptions.Plans library (not served by any registry): a subscriber's contract on a plan, stored as one table for every contract kind.
using System.ComponentModel.DataAnnotations.Schema;
using Data.SQL.Entity;

namespace LANBERO.Subscriptions.Plans.SQL.Entities;

public class Contract : EntityBase
{
    public Guid PlanId { get; set; }
    public Plan Plan { get; set; }
    public bool AutoRenew { get; set; }
    public BillingType BillingTypeId { get; set; }
    public ContractStatus ContractStatusId { get; set; }
    public DateTimeOffset? StartDate { get; set; }
    public DateTimeOffset? NextRenewDate { get; set; }
    public decimal SubscriptionFee { get; set; }
    public int Version { get; set; }
    public ICollection<ContractTerm> ContractTerms { get; set; } = new List<ContractTerm>();

    /// <summary>The term that ends on NextRenewDate; filled after a fetch, never stored.</summary>
    [NotMapped]
    public ContractTerm CurrentTerm { get; set; }
}
