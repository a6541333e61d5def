/*
 * An empty ISubscriberViewConverter implementation in the tiered organisation namespace.
 */
using LANBERO.Subscriber.Individual.Providers.Converters.Interfaces;

namespace LANBERO.Subscriber.TieredOrganisations.Providers.Converters
{
    public class TieredOrganisationSubscriberViewConverter : ISubscriberViewConverter
    {
    }
}
