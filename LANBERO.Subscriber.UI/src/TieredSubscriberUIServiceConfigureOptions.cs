using Microsoft.AspNetCore.Mvc.Razor;
using Microsoft.Extensions.Options;

namespace LANBERO.Subscriber.UI
{
    /// <summary>
    /// Registered after SubscriberUIServiceConfigureOptions, so an area's tiered views under
    /// /Views/TieredOrganisation/{area}/ come before the shared ones of the same name.
    /// </summary>
    public class TieredSubscriberUIServiceConfigureOptions : IConfigureOptions<RazorViewEngineOptions>
    {
        public void Configure(RazorViewEngineOptions options)
        {
            SubscriberUIServiceExtension.SetPageViewsLocation(options.AreaPageViewLocationFormats, "/Views/TieredOrganisation/{2}/{0}");
        }
    }
}
