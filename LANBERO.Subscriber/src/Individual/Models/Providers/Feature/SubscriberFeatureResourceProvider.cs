/*
 * Registers subscriber feature resources: it reads every public field of
 * SubscriberResourceConstants through reflection and adds their string values to the inherited
 * resources list, skipping blank ones.
 */
using System.Reflection;
using LANBERO.Subscriber.Individual.Models.Constants;
using LANBERO.Subscriptions.Plans.Providers.Feature;

namespace LANBERO.Subscriber.Individual.Models.Providers.Feature
{
    public class SubscriberFeatureResourceProvider : FeatureResourceProvider
    {
        /// <summary>
        /// A null field value becomes an empty string through interpolation, and the constructor's
        /// whitespace filter then drops it.
        /// </summary>
        private readonly List<string> featureResourceLists = typeof(SubscriberResourceConstants).GetFields().Select(x => $"{x.GetValue(null)}").ToList();

        public SubscriberFeatureResourceProvider()
        {
            if (featureResourceLists != null)
            {
                resources.AddRange(featureResourceLists.Where(x => !string.IsNullOrWhiteSpace(x)));
            }
        }
    }
}
