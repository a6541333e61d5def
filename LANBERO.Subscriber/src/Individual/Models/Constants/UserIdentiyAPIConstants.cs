/*
 * Relative endpoint paths of the identity API, and the name of the HTTP client used with them.
 */
namespace LANBERO.Subscriber.Individual.Models.Constants
{
    public class UserIdentiyAPIConstants
    {
        /// <summary>
        /// Paths have no leading slash, so with HttpClient a base address ending in '/' keeps its
        /// own path segments in front of them.
        /// </summary>
        public const string AUTHENTICATION_API_URL = "api/authenticate";
        public const string CHANGEPASSWORD_API_URL = "api/changepassword";
        public const string FORGOTPASSWORD_API_URL = "api/forgotpassword";
        public const string SIGNUP_API_URL = "api/signup";
        public const string SUBSCRIBERS_API_URL = "api/subscribers";
        public const string RESETPASSWORD_API_URL = "api/resetpassword";
        public const string RESETPASSWORD_VERIFY_API_URL = "api/resetpassword/verify-code";

        public const string PORTAL_API_CLIENT_NAME = "PortalApi";
    }
}
