/*
 * Supplies the signup hooks of SubscriberEvents as no-ops: both return an already completed task
 * and never read the context.
 */
using LANBERO.Subscriber.Individual.API.Contexts;
using System.Threading.Tasks;

namespace LANBERO.Subscriber.Individual.API.Providers.Services
{
    public class SignupEvents : SubscriberEvents
    {
        public override Task PostActionEvent(SubscriberEventsContext context) => Task.FromResult(0);
        public override Task PreActionEvent(SubscriberEventsContext context) => Task.FromResult(0);
    }
}
