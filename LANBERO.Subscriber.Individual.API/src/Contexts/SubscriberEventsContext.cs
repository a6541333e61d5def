/*
 * Empty base type shared by subscriber event payloads such as sign-up.
 */
namespace LANBERO.Subscriber.Individual.API.Contexts
{
    public class SubscriberEventsContext
    {
    }
}
