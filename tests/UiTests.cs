/*
 * These tests start the subscriber UI in-process through WebApplicationFactory, giving each host
 * its own UI mode and a fresh database file under the temp directory, and then probe its routes
 * and authorization. Ui builds the host. The clients-page test seeds a tiered admin through the
 * UI's own EF context and user service, mints a bearer token from the host's JwtConfig, and swaps
 * the "PortalApi" client's transport for FakeApi, which records the forwarded Authorization header
 * and serves ClientsJson. The policy test calls the authorization service directly with a
 * hand-built principal.
 */
using System.Net;
using System.Net.Http.Headers;
using System.Security.Claims;
using System.Text;
using JWTTokenHelper;
using DataContext.EF.Library;
using LANBERO.Subscriber.Individual.SQL.Entities;
using LANBERO.Subscriber.Organisations.SQL.Entities;
using LANBERO.Subscriber.TieredOrganisations.Enums;
using LANBERO.Subscriber.TieredOrganisations.Services;
using LANBERO.Subscriber.TieredOrganisations.SQL.Entities;
using LANBERO.Subscriber.UI;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.AspNetCore.TestHost;
using Microsoft.Extensions.DependencyInjection;

public class UiTests
{
    // One client as the API's GET api/clients answers it (Newtonsoft, camel case, enums as numbers).
    private const string ClientsJson = """
        {"data":{"items":[{"name":"Acme Client","usersCount":3,"clientCount":2,"organisationType":1,
        "firstName":"Ann","lastName":"Lee","clientEmail":"ann@example.com","id":"6f1c9c1e-0000-4000-8000-000000000001",
        "createdAtUTC":"2024-05-01T00:00:00+00:00","accountActivated":false,"accountLocked":true,"passwordLocked":true}],
        "index":1,"size":20,"count":1,"pages":1},"succeeded":true,"errors":[]}
        """;

    private static WebApplicationFactory<SubscriberUIServiceConfigureOptions> Ui(string mode, Action<IServiceCollection> services = null)
    {
        // The "N" format gives 32 hex digits without hyphens, so every factory gets its own file
        // and no two tests share rows.
        var database = Path.Combine(Path.GetTempPath(), $"ui-{Guid.NewGuid():N}.db");
        return new WebApplicationFactory<SubscriberUIServiceConfigureOptions>().WithWebHostBuilder(builder =>
        {
            // These settings are applied before the host starts, so the mode decides which UI
            // variant gets registered.
            builder.UseSetting("SubscriberUIType", mode);
            builder.UseSetting("ConnectionStrings:Subscriber", $"Data Source={database}");
            // A null argument becomes a no-op delegate, so ConfigureTestServices always receives
            // an action.
            builder.ConfigureTestServices(services ?? (_ => { }));
        });
    }

    /// <summary>
    /// In the two non-tiered modes /Clients answers 404, so the route is absent. In tiered mode an
    /// anonymous caller gets 401, so the route exists but demands sign-in.
    /// </summary>
    [Theory]
    [InlineData("Basic", HttpStatusCode.NotFound)]
    [InlineData("Organisation", HttpStatusCode.NotFound)]
    [InlineData("TieredOrganisation", HttpStatusCode.Unauthorized)]
    public async Task UiStartsInEachMode(string mode, HttpStatusCode clientsPage)
    {
        using var ui = Ui(mode);

        Assert.Equal(clientsPage, (await ui.CreateClient().GetAsync("/Clients")).StatusCode);
    }

    [Theory]
    [InlineData(OrganisationTypeId.AssetManager, HttpStatusCode.OK)]
    [InlineData(OrganisationTypeId.AssetOwner, HttpStatusCode.Forbidden)]
    public async Task ClientsPageRendersTheApisClientsForAClientCaller(OrganisationTypeId adminType, HttpStatusCode expected)
    {
        var api = new FakeApi();
        // Only the primary handler of the named client is replaced, so no request leaves the
        // process. The same FakeApi instance is handed back each time, which lets the test read
        // the header it recorded afterwards.
        using var ui = Ui("TieredOrganisation", services => services.AddHttpClient("PortalApi").ConfigurePrimaryHttpMessageHandler(() => api));
        var token = JwtTokenUtility.GenerateToken(new TokenGenerateContext
        {
            Config = ui.Services.GetRequiredService<JwtConfig>(),
            Subject = (await SeedTieredAdmin(ui.Services, adminType)).ToString(),
            Name = "Sam Admin",
            ExpirySeconds = 300
        });
        var client = ui.CreateClient();
        client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

        var response = await client.GetAsync("/Clients");

        Assert.Equal(expected, response.StatusCode);
        // The body is inspected only on 200. An AssetOwner admin is stopped with 403, and nothing
        // is asserted about the API.
        if (expected == HttpStatusCode.OK)
        {
            var html = await response.Content.ReadAsStringAsync();
            // Proves the UI forwards the caller's own bearer token to the API rather than one of
            // its own.
            Assert.Equal($"Bearer {token}", api.Authorization);
            Assert.Contains("<span class=\"sub-text\">Org Type</span>", html);
            // "Ann Lee" joins firstName and lastName from ClientsJson, so each check here shows
            // one JSON field reached the page.
            Assert.Contains("Ann Lee", html);
            Assert.Contains("ann@example.com", html);
            Assert.Contains("Acme Client", html);
            Assert.Contains("Resend Email", html);
        }
    }

    [Theory]
    [InlineData("AssetOwner", false)]
    [InlineData("AssetManager", true)]
    public async Task ManageClientsPolicyAdmitsOnlyAManagerOrController(string subscriberType, bool admitted)
    {
        using var ui = Ui("TieredOrganisation");
        // Giving the identity an authentication type makes it count as authenticated. Its only
        // claim is subscriber_type, so that claim alone decides the policy.
        var http = new DefaultHttpContext { User = new ClaimsPrincipal(new ClaimsIdentity(new[] { new Claim("subscriber_type", subscriberType) }, "Bearer")) };
        // The same context is placed on the accessor, so anything resolved from it during the
        // check sees this request.
        ui.Services.GetRequiredService<IHttpContextAccessor>().HttpContext = http;

        var result = await ui.Services.GetRequiredService<IAuthorizationService>().AuthorizeAsync(http.User, http, "ManageClients");

        Assert.Equal(admitted, result.Succeeded);
    }

    // An admin of a top-level tiered organisation, saved through the UI's own services.
    private static async Task<Guid> SeedTieredAdmin(IServiceProvider services, OrganisationTypeId type)
    {
        // A scope is created because the EF context and the user service are resolved per scope.
        using var scope = services.CreateScope();
        // The database file is new, so the schema must be built before anything is saved.
        scope.ServiceProvider.GetRequiredService<EntityDatabaseContext>().Database.EnsureCreated();
        var user = new NTierOrganisationUser
        {
            FirstName = "Sam",
            LastName = "Admin",
            Email = "sam@example.com",
            UserAccount = new UserAccount { ActivationCode = "UI-TEST", AccountActivated = true },
            UserPassword = new UserPassword { Password = "hash", PasswordSalt = "salt" }
        };
        var organisation = new NTierOrganisation { Name = "Top", SubscriberTypeId = type };
        // Both sides of the organisation–management link are set, along with the user's
        // organisation below.
        organisation.ManagementTeam = new OrganisationManagement { Organisation = organisation, AdminUser = user };
        user.Organisation = organisation;

        return (await scope.ServiceProvider.GetRequiredService<NTierOrganisationUserService>().CreateAsync(user)).Data;
    }

    private class FakeApi : HttpMessageHandler
    {
        public string Authorization { get; private set; }

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            Authorization = request.Headers.Authorization?.ToString();
            // Only a path ending in /api/clients is answered with data. Any other path gets 404
            // and an empty body.
            var found = request.RequestUri.AbsolutePath.EndsWith("/api/clients");
            return Task.FromResult(new HttpResponseMessage(found ? HttpStatusCode.OK : HttpStatusCode.NotFound)
            {
                Content = new StringContent(found ? ClientsJson : "", Encoding.UTF8, "application/json")
            });
        }
    }
}
