using LANBERO.Subscriptions.Plans.Providers.Feature;

namespace LANBERO.Subscriber.Organisations.Models.Providers.Feature
{
    public class OrganisationFeatureResourceProvider : FeatureResourceProvider
    {
        /// <summary>
        /// The plan limit on the number of users an organisation may hold.
        /// </summary>
        public const string CREATEUSERS = "CREATE-USERS";

        public OrganisationFeatureResourceProvider()
        {
            resources.Add(CREATEUSERS);
        }
    }
}
