using Microsoft.AspNetCore.Mvc.Razor;
using Microsoft.Extensions.Options;

namespace LANBERO.Subscriber.UI
{
    /// <summary>
    /// Lets an area's pages find their views under /Views/{area}/ before the default locations.
    /// </summary>
    public class SubscriberUIServiceConfigureOptions : IConfigureOptions<RazorViewEngineOptions>
    {
        public void Configure(RazorViewEngineOptions options)
        {
            SubscriberUIServiceExtension.SetPageViewsLocation(options.AreaPageViewLocationFormats, "/Views/{2}/{0}");
        }
    }
}
