/*
 * Builds and runs the subscriber web API in one of three modes read from the "SubscriberAPIType"
 * setting. The mode decides which services are registered, which controllers are exposed and which
 * limit middlewares run. A convention puts an authenticated-user policy on the controllers, and
 * JWT bearer tokens are checked against the JwtConfig section. Before the app runs, the static
 * session and HTTP context helpers are set up and the database is created.
 */
using DataContext.EF.Library;
using JWTTokenHelper;
using LANBERO.Domain.Service.Providers.Http;
using LANBERO.Subscriber.API;
using LANBERO.Subscriber.API.Middlewares.Extensions;
using LANBERO.Subscriber.API.Providers.FeatureProvider;
using LANBERO.Subscriber.Organisations.API;
using LANBERO.Subscriber.TieredOrganisations;
using LANBERO.Subscriber.UserSession;
using Microsoft.AspNetCore.Authentication.JwtBearer;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc.Controllers;

var builder = WebApplication.CreateBuilder(args);
var configuration = builder.Configuration;
var services = builder.Services;
// When the setting is missing, the API falls back to Basic mode.
var apiType = configuration.GetValue("SubscriberAPIType", SubscriberAPIType.Basic);
var jwtConfig = configuration.GetSection(nameof(JwtConfig)).Get<JwtConfig>();

services.AddSubscriberAPI(configuration, apiType);

var policy = new AuthorizationPolicyBuilder().RequireAuthenticatedUser().Build();
services.AddControllers(options =>
    {
        options.Conventions.Add(new AddAuthorizeFilterApiConvention(policy));
        options.AllowEmptyInputInBodyModelBinding = true;
    })
    .AddNewtonsoftJson()
    .ConfigureApplicationPartManager(manager =>
    {
        // The default controller provider is taken out so that only the subscriber provider
        // decides which controllers exist in this mode.
        manager.FeatureProviders.Remove(manager.FeatureProviders.OfType<ControllerFeatureProvider>().First());
        manager.FeatureProviders.Add(new SubscriberControllerFeatureProvider(true, apiType));
    });
services.AddAuthentication(JwtBearerDefaults.AuthenticationScheme)
    .AddJwtBearer(options => options.TokenValidationParameters = JwtTokenUtility.GetValidationParameters(jwtConfig));
services.AddAuthorization();

var app = builder.Build();
IdentityUserSession.SetUp(configuration);
HttpContextProvider.Configure(app.Services.GetRequiredService<IHttpContextAccessor>());
using (var scope = app.Services.CreateScope())
{
    // EnsureCreated creates the database and schema only when the database does not yet exist. It
    // does not apply migrations.
    scope.ServiceProvider.GetRequiredService<EntityDatabaseContext>().Database.EnsureCreated();
}

app.UseRouting();
app.UseAuthentication();
// This sits between authentication and authorization, so it sees the signed-in user before any
// policy is checked.
app.UseClaimsMiddleware(apiType);
// Organisation and TieredOrganisation modes both run the user limits, and only the tiered mode
// adds the client limits.
if (apiType != SubscriberAPIType.Basic)
{
    app.UseOrganisationUserLimits();
}
if (apiType == SubscriberAPIType.TieredOrganisation)
{
    app.UseOrganisationClientLimits();
}
app.UseAuthorization();
app.MapControllers();
app.Run();
