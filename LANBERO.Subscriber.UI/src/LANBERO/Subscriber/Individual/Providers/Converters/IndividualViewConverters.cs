/*
 * Empty implementations of both view-converter interfaces; neither class adds members.
 */
using LANBERO.Subscriber.Individual.Providers.Converters.Interfaces;

namespace LANBERO.Subscriber.Individual.Providers.Converters
{
    public class IndividualSubscriberViewConverter : ISubscriberViewConverter
    {
    }

    public class IndividualSignupViewConverter : ISignupViewConverter
    {
    }
}
