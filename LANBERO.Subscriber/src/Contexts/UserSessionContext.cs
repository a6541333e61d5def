/*
 * Holds the configuration, which may be null, that GetConfigValue reads settings from by key.
 */
using Microsoft.Extensions.Configuration;

namespace LANBERO.Subscriber.Contexts
{
    public class UserSessionContext
    {
        public IConfiguration? Configuration;

        public UserSessionContext(IConfiguration? configuration)
        {
            Configuration = configuration;
        }
    }
}
