// Stand-in for the LANBERO.Subscriptions.Plans library (not served by any registry): a plan's limit on one resource (e.g. how many users it allows).
using Data.SQL.Entity;

namespace LANBERO.Subscriptions.Plans.SQL.Entities;

public class PlanFeature : EntityBase
{
    public Guid PlanId { get; set; }
    public string Resource { get; set; }
    public int Limit { get; set; }
}
