using LANBERO.Subscriber.Individual.Providers.Converters.Interfaces;

namespace LANBERO.Subscriber.Organisations.Providers.Converters
{
    public class OrganisationSubscriberViewConverter : ISubscriberViewConverter
    {
    }

    /// <summary>
    /// Both organisation modes sign up an organisation admin the same way.
    /// </summary>
    public class OrganisationSignupViewConverter : ISignupViewConverter
    {
    }
}
