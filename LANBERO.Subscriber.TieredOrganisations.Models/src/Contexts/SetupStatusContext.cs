/*
 * Decides from three flags whether the account setup flow should be shown.
 */
namespace LANBERO.Subscriber.TieredOrganisations.Contexts
{
    public class SetupStatusContext
    {
        public bool EmailVerified { get; set; }
        public bool HasDetailsConfigured { get; set; }
        public bool ByPassSetup { get; set; }
        /// <summary>
        /// True when the email is unverified or details are unconfigured, unless ByPassSetup is
        /// set, which always gives false; for example, a verified email without details gives true.
        /// </summary>
        public bool ShowSetup
        {
            get
            {
                if (ByPassSetup)
                {
                    return false;
                }
                return !EmailVerified || !HasDetailsConfigured;
            }
        }
    }
}
