/*
 * Registers the services of the subscriber API for one mode. Services shared by all modes are
 * added first. These include the JWT and SendGrid settings as singletons, the subscriber database,
 * the user and signup services, and the hooks that the subscriptions and payments libraries call.
 * A switch on the mode then adds the implementations of the interfaces that differ by mode: the
 * auth user fetch, the claims provider, the converters, the mappers and the feature resources.
 * Both organisation modes start from AddOrganisationServices. The tiered mode then adds its NTier
 * types and client limits. Any other value gets the individual user types, including its own
 * billing, contract and payment providers.
 */
using Data.SQL.Service;
using JWTTokenHelper;
using LANBERO.Payments.Providers.UserSession.Interfaces;
using LANBERO.Subscriber.Individual;
using LANBERO.Subscriber.Individual.API.Providers.Converters;
using LANBERO.Subscriber.Individual.API.Providers.Converters.Interfaces;
using LANBERO.Subscriber.Individual.API.Providers.Mappers;
using LANBERO.Subscriber.Individual.API.Providers.Mappers.Interfaces;
using LANBERO.Subscriber.Individual.API.Providers.QueryExpressions;
using LANBERO.Subscriber.Individual.API.Providers.QueryExpressions.Interfaces;
using LANBERO.Subscriber.Individual.API.Providers.Services;
using LANBERO.Subscriber.Individual.API.Providers.Services.Interfaces;
using LANBERO.Subscriber.Individual.Models.Providers.Feature;
using LANBERO.Subscriber.Individual.Models.Providers.UserSession;
using LANBERO.Subscriber.Individual.Services;
using LANBERO.Subscriber.Individual.SQL.Entities;
using LANBERO.Subscriber.Organisations.API;
using LANBERO.Subscriber.Organisations.API.Providers.Converters;
using LANBERO.Subscriber.Organisations.API.Providers.Mappers;
using LANBERO.Subscriber.Organisations.API.Providers.QueryExpressions;
using LANBERO.Subscriber.Organisations.API.Providers.Services;
using LANBERO.Subscriber.Organisations.Models.Providers.Feature;
using LANBERO.Subscriber.Organisations.Services;
using LANBERO.Subscriber.Organisations.SQL.Entities;
using LANBERO.Subscriber.TieredOrganisations;
using LANBERO.Subscriber.TieredOrganisations.Providers;
using LANBERO.Subscriber.TieredOrganisations.Providers.Converters;
using LANBERO.Subscriber.TieredOrganisations.Providers.Feature;
using LANBERO.Subscriber.TieredOrganisations.Providers.Mappers;
using LANBERO.Subscriber.TieredOrganisations.Providers.Mappers.Interfaces;
using LANBERO.Subscriber.TieredOrganisations.Providers.QueryExpressions;
using LANBERO.Subscriber.TieredOrganisations.Providers.Services;
using LANBERO.Subscriber.TieredOrganisations.Providers.Services.Interfaces;
using LANBERO.Subscriber.TieredOrganisations.Services;
using LANBERO.Subscriber.TieredOrganisations.SQL.Entities;
using LANBERO.Subscriptions.Plans.Providers.Feature;
using LANBERO.Subscriptions.Plans.Providers.Mappers;
using LANBERO.Subscriptions.Plans.Providers.Mappers.Interfaces;
using LANBERO.Subscriptions.Plans.Providers.Services;
using LANBERO.Subscriptions.Plans.Providers.Services.Interfaces;
using LANBERO.Subscriptions.Plans.Providers.UserSession.Interfaces;
using LANBERO.Subscriptions.Plans.Services;
using LANBERO.Subscriptions.Plans.Services.Interfaces;
using LANBERO.Subscriptions.Plans.SQL.Entities;
using Messaging.Services;
using Messaging.Services.Models;

namespace LANBERO.Subscriber.API;

/// <summary>
/// The classes that the controllers, middlewares and the subscriptions library ask for, per mode.
/// </summary>
public static class SubscriberAPIServices
{
    /// <summary>
    /// The database receives the mode's name and two flags. Organisation gives ("Organisation",
    /// true, false), TieredOrganisation gives ("TieredOrganisation", true, true), and Basic gives
    /// ("Basic", false, false). The method returns the same collection so that callers can chain
    /// it.
    /// </summary>
    public static IServiceCollection AddSubscriberAPI(this IServiceCollection services, IConfiguration configuration, SubscriberAPIType apiType)
    {
        // MessageService and the two settings objects are singletons, while the rest are scoped to
        // one request. AddHttpContextAccessor must stay, because Program resolves
        // IHttpContextAccessor from the built app to configure HttpContextProvider.
        services.AddSingleton(configuration.GetSection(nameof(JwtConfig)).Get<JwtConfig>())
            .AddSingleton(configuration.GetSection(nameof(SendGridConfig)).Get<SendGridConfig>())
            .AddSingleton<MessageService>()
            .AddSubscriberDatabase(configuration, $"{apiType}", apiType != SubscriberAPIType.Basic, apiType == SubscriberAPIType.TieredOrganisation)
            .AddScoped<UserService>()
            .AddScoped<SubscriberContractService>()
            .AddScoped<IEmailContentServiceProvider, EmailContentServiceProvider>()
            .AddScoped<IAuthenticationServiceProvider, AuthenticationServiceProvider>()
            .AddScoped<SignupEvents>()
            .AddScoped<ICustomClaims, CustomClaims>()
            .AddScoped<IUserMapper, UserMapper>()
            .AddHttpContextAccessor();

        // The hooks that the subscriptions and payments libraries call.
        services.AddScoped<FeatureService>()
            .AddScoped<ContractTermService>()
            .AddSingleton<ContractPurchaseService>()
            .AddScoped<ContractServiceBase<Contract>>()
            .AddScoped<ContractServiceProviderBase<Contract>>()
            .AddScoped<IContractTermViewModelMapper, ContractTermViewModelMapper>()
            .AddScoped<IPlanViewModelMapper, PlanViewModelMapper>()
            .AddScoped<ISubscriptionNotifications, SubscriptionNotificationService>()
            .AddScoped<ISessionAuthorization, SubscriberSessionAuthorization>()
            .AddScoped<IPaymentAdminUserSession, SubscriberPaymentAdminUserSession>();

        // Each case registers its own class for the same interfaces, so controllers and
        // middlewares resolve the mode's behaviour without checking the mode themselves.
        switch (apiType)
        {
            // Organisation users sign up as admins of a new organisation. The organisation
            // converters, mappers and claims provider replace the individual ones here.
            case SubscriberAPIType.Organisation:
                AddOrganisationServices(services);
                services.AddScoped<IAuthUserFetchService, OrganisationAuthUserFetchService>()
                    .AddScoped<TokenBuilderClaimsProvider, OrganisationSubscriberClaimsProvider>()
                    .AddScoped<ISubscriberServiceProvider, OrganisationSubscriberServiceProvider>()
                    .AddScoped<IUserDTOConverter, OrganisationUserDTOConverter>()
                    .AddScoped<ISubscriberViewModelConverter, OrganisationSubscriberViewModelConverter>()
                    .AddScoped<IUserSignUpMapper, OrganisationSignUpMapper>()
                    .AddScoped<ISubscriberViewModelMapper, OrganisationSubscriberViewModelMapper>()
                    .AddScoped<FeatureResourceProvider, OrganisationFeatureResourceProvider>();
                break;
            // The tiered mode reuses every organisation service and adds the NTier organisation,
            // user and setup-status services. TieredSignUpMapper and
            // TieredSubscriberViewModelMapper are each registered twice, once for the user
            // interface and once for the client interface. Each of those registrations yields its
            // own scoped instance. AddOrganisationClientLimits pairs with
            // UseOrganisationClientLimits, which Program calls only in this mode.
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
                    .AddScoped<FeatureResourceProvider, NTierFeatureResourceProvider>()
                    .AddOrganisationClientLimits();
                break;
            // The default case covers Basic and any value other than the two organisation modes.
            // AddOrganisationServices is not called here, so the billing, contract view model,
            // contract and payment session providers are registered in this case. UserDTOConverter
            // serves both converter interfaces and contributes no JSON converters, so bodies are
            // read as declared.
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
                    .AddScoped<IBillingServiceProvider, SubscriberBillingServiceProvider>()
                    .AddScoped<IContractViewModelMapper, SubscriberContractViewModelMapper>()
                    .AddScoped<IContractServiceProvider, SubscriberContractServiceProvider>()
                    .AddScoped<PaymentSessionService, SubscriberPaymentSessionService>()
                    .AddScoped<FeatureResourceProvider, SubscriberFeatureResourceProvider>();
                break;
        }

        // Returning the collection lets Program keep chaining after AddSubscriberAPI.
        return services;
    }

    /// <summary>
    /// The organisation classes, which the tiered mode uses as well.
    /// </summary>
    private static void AddOrganisationServices(IServiceCollection services)
    {
        // Both organisation modes call this method. The tiered mode keeps the billing, contract
        // builder, contract view model, contract and payment session providers registered here,
        // because it does not register its own. AddOrganisationUserLimits matches Program calling
        // UseOrganisationUserLimits in every mode except Basic.
        services.AddScoped<OrganisationUserService>()
            .AddScoped<OrganisationService>()
            .AddScoped<OrganisationContractService>()
            .AddScoped<IUserAuthenticationExpression<OrganisationUser>, OrganisationUserAuthenticationExpression>()
            .AddScoped<ISubscriberExpression<OrganisationUser>, OrganisationSubscriberExpression>()
            .AddScoped<IBillingServiceProvider, OrganisationBillingServiceProvider>()
            .AddScoped<IContractBuilder, OrganisationContractBuilder>()
            .AddScoped<IContractViewModelMapper, ContractViewModelMapper>()
            .AddScoped<IContractServiceProvider, OrganisationContractServiceProvider>()
            .AddScoped<PaymentSessionService, OrganisationPaymentSessionService>()
            .AddOrganisationUserLimits();
    }
}
