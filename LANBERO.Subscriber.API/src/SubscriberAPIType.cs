/*
 * Selects which claims middleware and controller set the API uses.
 */
namespace LANBERO.Subscriber.API;

public enum SubscriberAPIType
{
    Basic,
    Organisation,
    TieredOrganisation
}
