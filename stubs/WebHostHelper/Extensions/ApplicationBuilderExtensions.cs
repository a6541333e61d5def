// Stand-in for the WebHostHelper library (not served by any registry): points the static HttpContext provider at the app's accessor.
using LANBERO.Domain.Service.Providers.Http;

namespace WebHostHelper.Extensions;

public static class ApplicationBuilderExtensions
{
    public static IApplicationBuilder UseStaticHttpContext(this IApplicationBuilder app)
    {
        HttpContextProvider.Configure(app.ApplicationServices.GetRequiredService<IHttpContextAccessor>());
        return app;
    }
}
