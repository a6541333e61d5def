/*
 * Extends the organisation feature resource provider by adding the string values of every public
 * field of OrganisationResourceConstants to its inherited resources list.
 */
using System.Collections.Generic;
using System.Linq;
using LANBERO.Subscriber.Organisations.Models.Providers.Feature;
using LANBERO.Subscriber.TieredOrganisations.Constants;
using LANBERO.Subscriptions.Plans.Providers.Feature;

namespace LANBERO.Subscriber.TieredOrganisations.Providers.Feature
{
    public class NTierFeatureResourceProvider : OrganisationFeatureResourceProvider
    {
        /// <summary>
        /// GetFields with no binding flags returns public fields, including constants;
        /// GetValue(null) works because const fields are static.
        /// </summary>
        private readonly List<string> featureResourceLists = typeof(OrganisationResourceConstants).GetFields().Select(x => $"{x.GetValue(null)}").ToList();

        public NTierFeatureResourceProvider()
        {
            if (featureResourceLists != null)
            {
                // Blank or whitespace values are skipped before being appended.
                resources.AddRange(featureResourceLists.Where(x => !string.IsNullOrWhiteSpace(x)));
            }
        }
    }
}
