/*
 * A contract tied one-to-one to the User identified by UserId.
 */
using LANBERO.Subscriptions.Plans.SQL.Entities;

namespace LANBERO.Subscriber.Individual.SQL.Entities;

public class SubscriberContract : Contract
{
    public User User { get; set; }
    public Guid UserId { get; set; }
}
