/*
 * Starts the subscriber UI. It reads the UI type from configuration and registers the UI, the
 * API's database model and the user services for that type, JWT bearer authentication and a named
 * client for the portal API. It then builds the request pipeline and serves the Razor pages.
 */
using JWTTokenHelper;
using LANBERO.Subscriber.Individual;
using LANBERO.Subscriber.Individual.Models;
using LANBERO.Subscriber.Individual.Models.Constants;
using LANBERO.Subscriber.Individual.Services;
using LANBERO.Subscriber.Organisations.Services;
using LANBERO.Subscriber.TieredOrganisations.Services;
using LANBERO.Subscriber.TieredOrganisations;
using LANBERO.Subscriber.UI;
using Microsoft.AspNetCore.Authentication.JwtBearer;

var builder = WebApplication.CreateBuilder(args);
var configuration = builder.Configuration;
// A missing SubscriberUIType setting gives Basic. Any type but Basic adds the organisation
// entities, and only TieredOrganisation adds the tier entities.
var uiType = configuration.GetValue("SubscriberUIType", SubscriberUIType.Basic);

// The claims middleware reads the users from the API's database, with the API's model of the mode.
builder.Services.RegisterSubscriberUI(uiType, builder.Environment, configuration)
    .AddSubscriberDatabase(configuration, $"{uiType}", uiType != SubscriberUIType.Basic, uiType == SubscriberUIType.TieredOrganisation)
    .AddScoped<UserService>()
    .AddScoped<OrganisationUserService>()
    .AddScoped<NTierOrganisationUserService>()
    .AddScoped<ICustomClaims, CustomClaims>()
    .AddHttpClient(UserIdentiyAPIConstants.PORTAL_API_CLIENT_NAME, client => client.BaseAddress = new Uri(configuration.GetSection<LoginConfig>().PortalApiUrl));
// Callers bring the token that the API's sign-in issued.
builder.Services.AddAuthentication(JwtBearerDefaults.AuthenticationScheme)
    .AddJwtBearer(options => options.TokenValidationParameters = JwtTokenUtility.GetValidationParameters(configuration.GetSection<JwtConfig>()));

var app = builder.Build();
app.RegisterSubscriberUIApp();
// Routing comes first so that authentication and authorization run against the selected endpoint.
app.UseRouting();
app.UseAuthentication();
// This sits after UseAuthentication has read the bearer token and before UseAuthorization
// evaluates policies, so authorization sees whatever it sets on the request.
app.RegisterClaimsMiddleware(uiType);
app.UseAuthorization();
app.MapRazorPages();
app.Run();
