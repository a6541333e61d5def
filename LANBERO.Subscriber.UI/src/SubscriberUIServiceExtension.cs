/*
 * Registers a subscriber web UI with ASP.NET Core in one of three SubscriberUIType modes.
 * RegisterSubscriberUI runs while services are registered. It binds config sections and adds
 * shared authorization policies and page rules. A switch then adds the payment session, feature
 * provider, page conventions and extra page rules for the chosen mode, and
 * RegisterSubscriberProviders adds the matching view converters. When the pipeline is built,
 * RegisterSubscriberUIApp reads the IHttpContextAccessor that RegisterSubscriberUI added, so
 * service registration must come first. RegisterClaimsMiddleware takes the mode separately, so the
 * caller passes it to both.
 */
using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Razor;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Options;
using LANBERO.Subscriber.Individual.Models;
using LANBERO.Subscriber.Individual.Providers.Converters;
using LANBERO.Subscriber.Individual.Providers.Converters.Interfaces;
using LANBERO.Subscriber.TieredOrganisations.Providers.Converters;
using LANBERO.Subscriber.UserSession;
using LANBERO.Payments.UI.Providers.Services.Interface;
using LANBERO.Subscriber.Individual;
using LANBERO.Subscriber.Organisations;
using LANBERO.Subscriber.Organisations.Handlers.Authorization.Requirements;
using LANBERO.Subscriber.Individual.Handlers.Authorization.Requirements;
using LANBERO.Subscriber.Organisations.Handlers.Authorization;
using LANBERO.Subscriber.Individual.AuthorizationHandlers.AuthorizationRequirement;
using LANBERO.Subscriber.Individual.Handlers.Authorization;
using LANBERO.Subscriber.Individual.AuthorizationHandlers;
using LANBERO.Subscriber.Organisations.Providers.Converters;
using LANBERO.Subscriber.Organisations.Providers.Services;
using LANBERO.Subscriber.UI.Middlewares.Extensions;
using LANBERO.Subscriber.Organisations.Models.Providers.Feature;
using LANBERO.Subscriber.TieredOrganisations.AuthorizationHandlers.AuthorizationRequirement;
using LANBERO.Subscriber.TieredOrganisations.AuthorizationHandlers;
using LANBERO.Subscriptions.Plans.Providers.Feature;
using LANBERO.Subscriber.TieredOrganisations.Providers.Feature;
using LANBERO.Subscriber.Individual.Providers.Services;
using LANBERO.Subscriptions.UI;
using LANBERO.UI.Templates;
using JWTTokenHelper;
using LANBERO.Domain.Service.Extensions;
using LANBERO.Domain.Service.Providers.Http;
using WebHostHelper.Extensions;
using LANBERO.Subscriber.TieredOrganisations;

namespace LANBERO.Subscriber.UI
{
    public static class SubscriberUIServiceExtension
    {
        /// <summary>
        /// Every mode gets the shared setup below, then its own additions. Organisation adds its
        /// payment session, feature provider, page conventions and Users rules. TieredOrganisation
        /// adds the same payment session, organisation conventions and Users rules, plus tiered
        /// conventions, Clients rules, the ManageClients and CLIENT policies and its own feature
        /// provider. Basic adds only the default payment session and feature provider.
        /// </summary>
        public static IServiceCollection RegisterSubscriberUI(
            this IServiceCollection services,
            SubscriberUIType subscriberUIType,
            IWebHostEnvironment environment,
            IConfiguration configuration
        )
        {
            services
                .RegisterSubscriptionUI(environment, configuration)
                .AddHttpContextAccessor();
            // Each config class is bound once from the section named after its type, for example
            // LoginConfig from "LoginConfig". Startup stops with an exception when that section is
            // absent.
            services.AddSection<LoginConfig>(configuration);
            services.AddSection<JwtConfig>(configuration);
            // IPaymentSession and FeatureResourceProvider are passed to Remove here, and each is
            // registered again in the switch below with the implementation for the mode.
            services
                .AddTemplateResources(environment, configuration)
                .AddTemplateLibrary(environment, configuration)
                .Remove<IPaymentSession>()
                .Remove<FeatureResourceProvider>()
                .ConfigureOptions(typeof(SubscriberUIServiceConfigureOptions));
            IdentityUserSession.SetUp(configuration);

            // The first three policies rely on custom requirements that the handlers registered
            // just after can satisfy. The upper-case policies only ask for a role with the same
            // name as the policy.
            services
                .AddAuthorization(options =>
                {
                    options.AddPolicy("IsOwner", policy =>
                    {
                        policy.Requirements.Add(new IsOwnerRequirement());
                    });
                    options.AddPolicy("ManageSubscription", policy =>
                    {
                        policy.Requirements.Add(new CanManageSubscriptionRequirement());
                    });
                    options.AddPolicy("IsSiteAdmin", policy =>
                    {
                        policy.Requirements.Add(new IsOrganisationAdminRequirement());
                    }); options.AddPolicy("USER", policy => policy.RequireRole("USER"));
                    options.AddPolicy("OWNER", policy => policy.RequireRole("OWNER"));
                    options.AddPolicy("SUBSCRIPTION", policy => policy.RequireRole("SUBSCRIPTION"));
                });
            // Registered as singletons, so a single instance of each handler serves every request.
            services
                .AddSingleton<IAuthorizationHandler, AuthorizeOwner>()
                .AddSingleton<IAuthorizationHandler, AuthorizeSiteAdmin>()
                .AddSingleton<IAuthorizationHandler, CanManageSubscriptionHandler>();

            services.AddSubscriberPageConventions()
                .AddBasicRuntimeCompilation(environment);
            services
                .AddRazorPages(options =>
                {
                    // Pricing, Billing and Subscription pages need the SUBSCRIPTION role, while
                    // management areas need OWNER. The AddRazorPages calls in the switch add their
                    // own rules on top of these rather than replacing them, because every options
                    // delegate is applied in turn.
                    options.Conventions.AuthorizeAreaPage("Pricing", "/Index", "SUBSCRIPTION");

                    options.Conventions.AuthorizeAreaPage("Billing", "/Index", "SUBSCRIPTION");
                    options.Conventions.AuthorizeAreaPage("Billing", "/Cancel", "SUBSCRIPTION");
                    options.Conventions.AuthorizeAreaPage("Billing", "/Update", "SUBSCRIPTION");
                    options.Conventions.AuthorizeAreaPage("Billing", "/Complete", "SUBSCRIPTION");

                    options.Conventions.AuthorizeAreaPage("Subscription", "/Index", "SUBSCRIPTION");
                    options.Conventions.AuthorizeAreaPage("Subscription", "/NewPlan", "SUBSCRIPTION");
                    options.Conventions.AuthorizeAreaPage("Subscription", "/ConfirmPlan", "SUBSCRIPTION");

                    options.Conventions.AuthorizeAreaPage("Subscribers", "/Index", "OWNER");
                    options.Conventions.AuthorizeAreaPage("Subscribers", "/Manage", "OWNER");

                    options.Conventions.AuthorizeAreaPage("Plan", "/Index", "OWNER");
                    options.Conventions.AuthorizeAreaPage("Plan", "/Manage", "OWNER");
                    options.Conventions.AuthorizeAreaPage("Plan", "/Features", "OWNER");

                    options.Conventions.AuthorizeAreaPage("Contracts", "/Index", "OWNER");
                    options.Conventions.AuthorizeAreaPage("Contracts", "/Manage", "OWNER");

                    // No policy is named, so Profile pages fall back to the default authorization
                    // policy, which by default only asks for an authenticated user.
                    options.Conventions.AuthorizeAreaPage("Profile", "/Index");
                    options.Conventions.AuthorizeAreaPage("Profile", "/Notifications");
                    options.Conventions.AuthorizeAreaPage("Profile", "/Settings");

                    options.Conventions.AuthorizeAreaPage("PaymentGateway", "/Index", "OWNER");
                    options.Conventions.AuthorizeAreaPage("PaymentGateway", "/Manage", "OWNER");
                    options.Conventions.AuthorizeAreaPage("PaymentGateway", "/View", "OWNER");

                    options.Conventions.AuthorizeAreaPage("Stripe", "/Config", "OWNER");
                });

            // Basic, and any value outside the enum, takes the default branch.
            switch (subscriberUIType)
            {
                case SubscriberUIType.Organisation:
                    services
                        .AddScoped<IPaymentSession, OrganisationSubscriberPaymentSession>();
                    services
                        .AddOrganisationPageConventions()
                        .AddOrganisationRuntimeCompilation(environment);
                    services
                        .AddScoped<FeatureResourceProvider, OrganisationFeatureResourceProvider>();
                    services
                        .AddRazorPages(options =>
                        {
                            options.Conventions.AuthorizeAreaPage("Users", "/Index", "USER");
                            options.Conventions.AuthorizeAreaPage("Users", "/Manage", "USER");
                        });
                    break;
                case SubscriberUIType.TieredOrganisation:
                    services
                        .AddScoped<IPaymentSession, OrganisationSubscriberPaymentSession>();
                    // This is added alongside SubscriberUIServiceConfigureOptions from above, not
                    // in place of it, so both configure the options.
                    services.ConfigureOptions(typeof(TieredSubscriberUIServiceConfigureOptions));
                    services.AddScoped<FeatureResourceProvider, NTierFeatureResourceProvider>();
                    // A second AddAuthorization call adds the ManageClients and CLIENT policies to
                    // the set built above, and the earlier policies stay in place.
                    services.AddAuthorization(options =>
                    {
                        options.AddPolicy("ManageClients", policy =>
                        {
                            policy.Requirements.Add(new CanManageClientsRequirement());
                        });

                        options.AddPolicy("CLIENT", policy => policy.RequireRole("CLIENT"));
                    });
                    services.AddSingleton<IAuthorizationHandler, CanManageClientsHandler>();
                    // Tiered mode loads the organisation page conventions and runtime compilation
                    // first, then its own tiered ones.
                    services.AddOrganisationPageConventions()
                        .AddOrganisationRuntimeCompilation(environment);
                    services.AddTieredOrganisationPageConventions()
                        .AddTieredOrganisationRuntimeCompilation(environment);
                    services
                        .AddRazorPages(options =>
                        {
                            options.Conventions.AuthorizeAreaPage("Clients", "/Index", "CLIENT");
                            options.Conventions.AuthorizeAreaPage("Clients", "/Manage", "CLIENT");
                            options.Conventions.AuthorizeAreaPage("Users", "/Index", "USER");
                            options.Conventions.AuthorizeAreaPage("Users", "/Manage", "USER");
                        });
                    break;
                default:
                    services
                        .AddScoped<IPaymentSession, SubscriberPaymentSession>()
                        .AddScoped<FeatureResourceProvider>();
                    break;
            }
            // View converters are registered last, in their own method, keyed on the same mode.
            services.RegisterSubscriberProviders(subscriberUIType);
            return services;
        }

        private static IServiceCollection RegisterSubscriberProviders(this IServiceCollection services, SubscriberUIType subscriberUIType)
        {
            // This switch has no default branch, so a value outside the enum registers no
            // ISubscriberViewConverter or ISignupViewConverter at all.
            switch (subscriberUIType)
            {
                case SubscriberUIType.Basic:
#pragma warning disable
                    services.AddScoped<ISubscriberViewConverter, IndividualSubscriberViewConverter>()
                        .AddScoped<ISignupViewConverter, IndividualSignupViewConverter>();
#pragma warning restore
                    break;
                case SubscriberUIType.Organisation:
                    services.AddScoped<ISubscriberViewConverter, OrganisationSubscriberViewConverter>()
                        .AddScoped<ISignupViewConverter, OrganisationSignupViewConverter>();
                    break;
                case SubscriberUIType.TieredOrganisation:
                    // Tiered mode has its own subscriber converter but shares the organisation
                    // signup converter.
                    services.AddScoped<ISubscriberViewConverter, TieredOrganisationSubscriberViewConverter>()
                        .AddScoped<ISignupViewConverter, OrganisationSignupViewConverter>();
                    break;
            }

            return services;
        }

        /// <summary>
        /// Call to setup the prerequisites for Subscriber UI
        /// </summary>
        /// <param name="app"></param>
        /// <returns></returns>
        public static IApplicationBuilder RegisterSubscriberUIApp(this IApplicationBuilder app)
        {
            // GetRequiredService throws if AddHttpContextAccessor never ran, so
            // RegisterSubscriberUI must already have been called on the service collection. The
            // accessor is handed to the static provider before the static context middleware is
            // added to the pipeline.
            HttpContextProvider.Configure(app.ApplicationServices.GetRequiredService<IHttpContextAccessor>());
            app.UseStaticHttpContext();
            app.ConfigureSubscriptionApplication();
            return app;
        }

        /// <summary>
        /// A thin wrapper, so callers can add the claims middleware for a mode through this class.
        /// Where it sits in the pipeline depends on when the caller invokes it.
        /// </summary>
        public static void RegisterClaimsMiddleware(this IApplicationBuilder app, SubscriberUIType subscriberUIType)
        {
            app.UseClaimsMiddleware(subscriberUIType);
        }

        /// <summary>
        /// reads the config of type T
        /// </summary>
        /// <typeparam name="T">RootName for config is fixed to the name of T</typeparam>
        /// <param name="configuration"></param>
        /// <returns></returns>
        public static T? GetSection<T>(this IConfiguration configuration)
            => configuration.GetSection(typeof(T).Name).Get<T>();

        /// <summary>
        /// Note this only sets the first option (as per .net implementation) if you add more than 1 view location then there is a chance the first location wont be inserted first
        /// </summary>
        /// <param name="viewLocations"></param>
        /// <param name="newLocations"></param>
        internal static void SetPageViewsLocation(IList<string> viewLocations, params string[] newLocations)
        {
            // Each location is inserted at index 0, so with several locations the last one ends up
            // first. For example, passing "A" then "B" to ["X.cshtml"] gives ["B.cshtml",
            // "A.cshtml", "X.cshtml"]. The .cshtml extension is appended here, so callers pass
            // paths without it.
            foreach (var location in newLocations)
            {
                viewLocations.Insert(0, $"{location}{RazorViewEngine.ViewExtension}");
            }
        }

        private static void AddSection<T>(this IServiceCollection service, IConfiguration configuration, string? errorMessage = null) where T : class
        {
            // Binding yields null when the section named after T is missing, and the check below
            // relies on that.
            var section = configuration.GetSection<T>();
            if (section == null)
            {
                throw new Exception(errorMessage ?? $"Config of type {typeof(T)} is missing in the appsettings");
            }

            // The factory returns the instance bound above, so every consumer shares that one
            // object and later configuration changes are not picked up.
            service.AddSingleton(x => section);
        }
    }
}
