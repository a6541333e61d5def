// Stand-in for the LANBERO.Domain.Service library (not served by any registry): the current request's HttpContext, reachable statically.
namespace LANBERO.Domain.Service.Providers.Http;

public static class HttpContextProvider
{
    private static IHttpContextAccessor accessor;

    public static HttpContext Current => accessor?.HttpContext;

    public static void Configure(IHttpContextAccessor httpContextAccessor)
    {
        accessor = httpContextAccessor;
    }
}
