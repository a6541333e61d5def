// Stand-in for the LANBERO.Subscriptions.Plans library (not served by any registry): a plan that contracts subscribe to, with its feature limits.
using Data.SQL.Entity;

namespace LANBERO.Subscriptions.Plans.SQL.Entities;

public class Plan : EntityBase
{
    public string Name { get; set; }
    public string Description { get; set; }
    public decimal SubscriptionFee { get; set; }
    public ICollection<PlanFeature> Features { get; set; } = new List<PlanFeature>();
}
