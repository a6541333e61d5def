// Stand-in for the LANBERO.Subscriptions.Plans library (not served by any registry): the list of resources a plan's features can limit; subclasses add theirs to resources.
namespace LANBERO.Subscriptions.Plans.Providers.Feature;

public class FeatureResourceProvider
{
    protected List<string> resources = new List<string>();

    public IReadOnlyList<string> Resources => resources;
}
