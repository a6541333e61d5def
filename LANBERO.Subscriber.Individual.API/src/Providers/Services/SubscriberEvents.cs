/*
 * Declares two asynchronous hooks, PreActionEvent and PostActionEvent, each receiving a
 * SubscriberEventsContext. SignupEvents supplies no-op bodies for both.
 */
using LANBERO.Subscriber.Individual.API.Contexts;
using System.Threading.Tasks;

namespace LANBERO.Subscriber.Individual.API.Providers.Services
{
    public abstract class SubscriberEvents
    {
        public abstract Task PreActionEvent(SubscriberEventsContext context);
        public abstract Task PostActionEvent(SubscriberEventsContext context);
    }
}
