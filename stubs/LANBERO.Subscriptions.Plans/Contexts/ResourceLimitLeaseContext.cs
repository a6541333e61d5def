// Stand-in for the LANBERO.Subscriptions.Plans library (not served by any registry): the question put to FeatureService: may this plan have one more of this resource.
namespace LANBERO.Subscriptions.Plans.Contexts;

public class ResourceLimitLeaseContext
{
    public Guid PlanId { get; set; }
    public string Resource { get; set; }
    public int CurrentCount { get; set; }
}
