// Stand-in for the LANBERO.Subscriptions.Plans library (not served by any registry): interfaces its callers implement: subscription notifications and a contract builder.
using LANBERO.Subscriptions.Plans.SQL.Entities;

namespace LANBERO.Subscriptions.Plans.Services.Interfaces;

public interface ISubscriptionNotifications
{
    Task SubscriptionCancelled();
    Task SubscriptionChanged();
    Task SubscriptionCreated();
    Task SubscriptionEnded();
    Task SubscriptionRestored();
}

public interface IContractBuilder
{
    Contract BuildContract();
}
