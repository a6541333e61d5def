/*
 * Holds feature resource keys that NTierFeatureResourceProvider collects by reflecting over this
 * class's public fields.
 */
namespace LANBERO.Subscriber.TieredOrganisations.Constants
{
    public class OrganisationResourceConstants
    {
        public const string CREATECLIENTS = "CREATE-CLIENTS";
    }
}
