/*
 * Process-wide session context reached through a static field; it starts with a null
 * configuration, and SetUp replaces it with one that holds the given configuration.
 */
using Microsoft.Extensions.Configuration;
using LANBERO.Subscriber.Contexts;

namespace LANBERO.Subscriber.UserSession
{
    public static class IdentityUserSession
    {    
        public static UserSessionContext Context;

        static IdentityUserSession()
        {
            Context = new UserSessionContext(null);
        }

        /// <summary>
        /// Call this before GetConfigValue is used, because that method indexes this configuration.
        /// </summary>
        public static void SetUp(IConfiguration configuration)
        {
            Context = new UserSessionContext(configuration);
        }
    }
}
