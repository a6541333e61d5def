using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Primitives;
using Microsoft.Extensions.DependencyInjection;

namespace LANBERO.Subscriber.UI
{
    /// <summary>
    /// Chooses which set of services, pages and claims middleware are wired up at startup.
    /// </summary>
    public enum SubscriberUIType
    {
        /// <summary>
        /// This indicates individual subscriber
        /// </summary>
        Basic,
        /// <summary>
        /// This indicates organisation subscriber
        /// </summary>
        Organisation,
        /// <summary>
        /// This mode also serves the organisation pages and adds client management.
        /// </summary>
        TieredOrganisation
    }
}
