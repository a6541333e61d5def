using DataContext.EF.Library;
using DataContext.EF.Library.Interfaces;
using Data.SQL.Service;
using JWTTokenHelper;
using LANBERO.Domain.Service.Providers.Http;
using LANBERO.Subscriber.API;
using LANBERO.Subscriber.API.Middlewares.Extensions;
using LANBERO.Subscriber.API.Providers.FeatureProvider;
using LANBERO.Subscriber.Individual;
using LANBERO.Subscriber.Individual.API.Providers.Converters;
using LANBERO.Subscriber.Individual.API.Providers.Converters.Interfaces;
using LANBERO.Subscriber.Individual.API.Providers.Mappers;
using LANBERO.Subscriber.Individual.API.Providers.Mappers.Interfaces;
using LANBERO.Subscriber.Individual.API.Providers.QueryExpressions;
using LANBERO.Subscriber.Individual.API.Providers.QueryExpressions.Interfaces;
using LANBERO.Subscriber.Individual.API.Providers.Services;
using LANBERO.Subscriber.Individual.API.Providers.Services.Interfaces;
using LANBERO.Subscriber.Individual.Services;
using LANBERO.Subscriber.Individual.SQL.Entities;
using LANBERO.Subscriber.Organisations.API;
using LANBERO.Subscriber.Organisations.API.Providers.Converters;
using LANBERO.Subscriber.Organisations.API.Providers.Mappers;
using LANBERO.Subscriber.Organisations.API.Providers.QueryExpressions;
using LANBERO.Subscriber.Organisations.API.Providers.Services;
using LANBERO.Subscriber.Organisations.Services;
using LANBERO.Subscriber.Organisations.SQL.Entities;
using LANBERO.Subscriber.TieredOrganisations;
using LANBERO.Subscriber.TieredOrganisations.Providers;
using LANBERO.Subscriber.TieredOrganisations.Providers.Converters;
using LANBERO.Subscriber.TieredOrganisations.Providers.Mappers;
using LANBERO.Subscriber.TieredOrganisations.Providers.Mappers.Interfaces;
using LANBERO.Subscriber.TieredOrganisations.Providers.QueryExpressions;
using LANBERO.Subscriber.TieredOrganisations.Providers.Services;
using LANBERO.Subscriber.TieredOrganisations.Providers.Services.Interfaces;
using LANBERO.Subscriber.TieredOrganisations.Services;
using LANBERO.Subscriber.TieredOrganisations.SQL.Entities;
using LANBERO.Subscriber.UserSession;
using LANBERO.Subscriptions.Plans.Providers.Services.Interfaces;
using LANBERO.Subscriptions.Plans.Services;
using Messaging.Services;
using Messaging.Services.Models;
using Microsoft.AspNetCore.Authentication.JwtBearer;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc.Controllers;
using Microsoft.EntityFrameworkCore;

var builder = WebApplication.CreateBuilder(args);
var configuration = builder.Configuration;
var services = builder.Services;
var apiType = configuration.GetValue("SubscriberAPIType", SubscriberAPIType.Basic);
var jwtConfig = configuration.GetSection(nameof(JwtConfig)).Get<JwtConfig>();

services.AddSingleton(jwtConfig)
    .AddSingleton(configuration.GetSection(nameof(SendGridConfig)).Get<SendGridConfig>())
    .AddSingleton<MessageService>()
    .AddSingleton(new EntityModelConfiguration { Key = $"{apiType}", Configure = model => SubscriberModel.Configure(model, apiType != SubscriberAPIType.Basic, apiType == SubscriberAPIType.TieredOrganisation) })
    .AddDbContext<EntityDatabaseContext>(options => options.UseSqlite(configuration.GetConnectionString("Subscriber")))
    .AddScoped<IUnitOfWork<EntityDatabaseContext>, UnitOfWork<EntityDatabaseContext>>()
    .AddScoped<UserService>()
    .AddScoped<SubscriberContractService>()
    .AddScoped<FeatureService>()
    .AddScoped<IEmailContentServiceProvider, EmailContentServiceProvider>()
    .AddScoped<IAuthenticationServiceProvider, AuthenticationServiceProvider>()
    .AddScoped<SignupEvents>()
    .AddScoped<ICustomClaims, CustomClaims>()
    .AddScoped<IUserMapper, UserMapper>()
    .AddHttpContextAccessor();

switch (apiType)
{
    case SubscriberAPIType.Organisation:
        AddOrganisationServices(services);
        services.AddScoped<IAuthUserFetchService, OrganisationAuthUserFetchService>()
            .AddScoped<TokenBuilderClaimsProvider, OrganisationSubscriberClaimsProvider>()
            .AddScoped<ISubscriberServiceProvider, OrganisationSubscriberServiceProvider>()
            .AddScoped<IUserDTOConverter, OrganisationUserDTOConverter>()
            .AddScoped<ISubscriberViewModelConverter, OrganisationSubscriberViewModelConverter>()
            .AddScoped<IUserSignUpMapper, OrganisationSignUpMapper>()
            .AddScoped<ISubscriberViewModelMapper, OrganisationSubscriberViewModelMapper>();
        break;
    case SubscriberAPIType.TieredOrganisation:
        AddOrganisationServices(services);
        services.AddScoped<NTierOrganisationUserService>()
            .AddScoped<NTierOrganisationService>()
            .AddScoped<RepositoryBase<NTierOrganisation>>()
            .AddScoped<ISetupStatusService, SetupStatusService>()
            .AddScoped<IUserAuthenticationExpression<NTierOrganisationUser>, NTierOrganisationUserAuthenticationExpression>()
            .AddScoped<IAuthUserFetchService, NTierOrganisationAuthUserFetchService>()
            .AddScoped<TokenBuilderClaimsProvider, NTierOrganisationSubscriberClaimsProvider>()
            .AddScoped<ISubscriberServiceProvider, TieredOrganisationSubscriberServiceProvider>()
            .AddScoped<ISubscriberExpression<NTierOrganisationUser>, NTierOrganisationSubscriberExpression>()
            .AddScoped<IUserDTOConverter, TieredUserDTOConverter>()
            .AddScoped<ISubscriberViewModelConverter, TieredSubscriberViewModelConverter>()
            .AddScoped<IUserSignUpMapper, TieredSignUpMapper>()
            .AddScoped<IClientSignUpMapper, TieredSignUpMapper>()
            .AddScoped<ISubscriberViewModelMapper, TieredSubscriberViewModelMapper>()
            .AddScoped<IClientViewModelMapper, TieredSubscriberViewModelMapper>()
            .AddOrganisationClientLimits();
        break;
    default:
        services.AddScoped<IUserAuthenticationExpression<User>, UserAuthenticationExpression>()
            .AddScoped<IAuthUserFetchService, AuthUserFetchService>()
            .AddScoped<TokenBuilderClaimsProvider, SubscriberClaimsProvider>()
            .AddScoped<ISubscriberServiceProvider, SubscriberServiceProvider>()
            .AddScoped<ISubscriberExpression<User>, SubscriberExpression>()
            .AddScoped<IUserDTOConverter, UserDTOConverter>()
            .AddScoped<ISubscriberViewModelConverter, UserDTOConverter>()
            .AddScoped<IUserSignUpMapper, UserSignUpMapper>()
            .AddScoped<ISubscriberViewModelMapper, SubscriberViewModelMapper>()
            .AddScoped<IBillingServiceProvider, SubscriberBillingServiceProvider>();
        break;
}

var policy = new AuthorizationPolicyBuilder().RequireAuthenticatedUser().Build();
services.AddControllers(options =>
    {
        options.Conventions.Add(new AddAuthorizeFilterApiConvention(policy));
        options.AllowEmptyInputInBodyModelBinding = true;
    })
    .AddNewtonsoftJson()
    .ConfigureApplicationPartManager(manager =>
    {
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
    scope.ServiceProvider.GetRequiredService<EntityDatabaseContext>().Database.EnsureCreated();
}

app.UseRouting();
app.UseAuthentication();
app.UseClaimsMiddleware(apiType);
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

// The organisation classes, which the tiered mode uses as well.
static void AddOrganisationServices(IServiceCollection services)
{
    services.AddScoped<OrganisationUserService>()
        .AddScoped<OrganisationService>()
        .AddScoped<OrganisationContractService>()
        .AddScoped<IUserAuthenticationExpression<OrganisationUser>, OrganisationUserAuthenticationExpression>()
        .AddScoped<ISubscriberExpression<OrganisationUser>, OrganisationSubscriberExpression>()
        .AddScoped<IBillingServiceProvider, OrganisationBillingServiceProvider>()
        .AddOrganisationUserLimits();
}
