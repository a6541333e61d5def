/*
 * Exposes the signed-in user's name, email, subject id and owner or admin status, plus
 * configuration lookups, as extension methods on the session context. Except for GetConfigValue,
 * every method ignores the session argument and reads the current request's user through
 * HttpContextProvider.Current and GetValue.
 */
using LANBERO.Domain.Service.Providers.Http;
using LANBERO.Subscriber.Contexts;

namespace LANBERO.Subscriber.Extensions
{
    public static class UserSessionExtension
    {
        public static string FullName(this UserSessionContext session)
        {
            return HttpContextProvider.Current.User.Identity?.GetValue("http://schemas.xmlsoap.org/ws/2005/05/identity/claims/name") ?? string.Empty;
        }

        public static string Email(this UserSessionContext session)
        {
            return HttpContextProvider.Current.User.Identity?.GetValue("http://schemas.xmlsoap.org/ws/2005/05/identity/claims/emailaddress") ?? string.Empty;
        }

        /// <summary>
        /// This relies on IdentityUserSession.SetUp having supplied a configuration, because
        /// Configuration is indexed directly; a missing key yields an empty string.
        /// </summary>
        public static string GetConfigValue(this UserSessionContext session, string key)
        {
            return session.Configuration[key] ?? string.Empty;
        }

        public static Guid Subject(this UserSessionContext session)
        {
            // An absent or malformed identifier leaves subject as Guid.Empty, because the TryParse
            // result is ignored.
            Guid.TryParse(HttpContextProvider.Current.User.Identity?.GetValue("http://schemas.xmlsoap.org/ws/2005/05/identity/claims/nameidentifier"), out Guid subject);

            return subject;
        }

        public static bool IsSiteOwner(this UserSessionContext session)
        {
            return HttpContextProvider.Current.User.IsInRole("OWNER");
        }

        public static bool IsSiteAdmin(this UserSessionContext session)
        {
            // A missing claim, or any value other than "true" or "false" in any letter case,
            // yields false.
            bool.TryParse(HttpContextProvider.Current?.User?.Identity?.GetValue("site_admin"), out bool admin);

            return admin;
        }
    }
}
