namespace LANBERO.Subscriber.Individual.Models
{
    /// <summary>
    /// The LoginConfig section: where callers sign in, which is the API that also serves the pages'
    /// data.
    /// </summary>
    public class LoginConfig
    {
        /// <summary>
        /// Base address of the API, used by the PortalApi client.
        /// </summary>
        public string PortalApiUrl { get; set; }
    }
}
