// Does the subscriptions library's part against the API's database and registrations: as a signed-in
// subscriber (Basic) and as an organisation admin (Organisation), it stores a plan, then adds, reads,
// cancels, restores and settles a contract, completes a payment identity, sends the notifications and
// lists the feature resources. Usage: SubscriptionHooks <admin-email> [users-limit] [api-folder]
using System.Security.Claims;
using DataContext.EF.Library;
using LANBERO.Domain.Service.Providers.Http;
using LANBERO.Payments.Providers.UserSession.Interfaces;
using LANBERO.Subscriber.API;
using LANBERO.Subscriber.Organisations.SQL.Entities;
using LANBERO.Subscriber.UserSession;
using LANBERO.Subscriptions.Plans.Providers.Feature;
using LANBERO.Subscriptions.Plans.Providers.Services;
using LANBERO.Subscriptions.Plans.Providers.Services.Interfaces;
using LANBERO.Subscriptions.Plans.Providers.UserSession.Interfaces;
using LANBERO.Subscriptions.Plans.Services.Interfaces;
using LANBERO.Subscriptions.Plans.SQL.Entities;
using LANBERO.Subscriptions.Plans.ViewModels;

// The admin email is required; without it, the usage text is thrown.
var email = args.ElementAtOrDefault(0) ?? throw new ArgumentException("Usage: SubscriptionHooks <admin-email> [users-limit] [api-folder]");
// The users limit defaults to 3, and a non-numeric value makes int.Parse throw a FormatException.
var limit = int.Parse(args.ElementAtOrDefault(1) ?? "3");

// Relative paths of the settings (database, outbox) resolve as they do for the API started in its folder.
Directory.SetCurrentDirectory(Path.GetFullPath(args.ElementAtOrDefault(2) ?? "../../LANBERO.Subscriber.API"));
// appsettings.json must exist in the folder chosen above, and environment variables, added later,
// override its values.
var configuration = new ConfigurationBuilder()
    .SetBasePath(Directory.GetCurrentDirectory())
    .AddJsonFile("appsettings.json")
    .AddEnvironmentVariables()
    .Build();

// Two independent containers are built from the same configuration, one for each API type, so each
// run resolves its own registrations.
var basic = new ServiceCollection().AddSubscriberAPI(configuration, SubscriberAPIType.Basic).BuildServiceProvider();
var organisation = new ServiceCollection().AddSubscriberAPI(configuration, SubscriberAPIType.Organisation).BuildServiceProvider();
// HttpContextProvider is pointed at this accessor, and RunHooks replaces its HttpContext before
// each run. The org_id lookup in UserSessionExtension reads the signed-in user from there.
var accessor = organisation.GetRequiredService<IHttpContextAccessor>();
IdentityUserSession.SetUp(configuration);
HttpContextProvider.Configure(accessor);

// The admin as the API's signup stored it, and the plan the contracts are on.
OrganisationUser admin;
// The feature's resource name matches OrganisationFeatureResourceProvider.CREATEUSERS, so the
// limit applies to user creation.
Plan plan = new() { Name = "Team", Description = $"Up to {limit} users", SubscriptionFee = 10m };
plan.Features.Add(new PlanFeature { Resource = "CREATE-USERS", Limit = limit });
using (var scope = organisation.CreateScope())
{
    var database = scope.ServiceProvider.GetRequiredService<EntityDatabaseContext>();
    // Single throws unless exactly one organisation user has this email, so the admin must already
    // be signed up through the API.
    admin = database.Set<OrganisationUser>().Single(x => x.Email == email);
    database.Add(plan);
    database.SaveChanges();
}
// plan.Id is read only after SaveChanges has stored the plan.
Console.WriteLine($"plan {plan.Id}: CREATE-USERS limit {limit}");

// The runs are awaited in turn, so the second run's HttpContext replaces the first's only after
// the first run is done.
await RunHooks("subscriber", basic, null);
await RunHooks("organisation admin", organisation, admin.OrganisationId);

async Task RunHooks(string who, IServiceProvider provider, Guid? organisationId)
{
    // Both runs act as the same admin. The basic run simply lacks org_id, so OrganisationId reads
    // Guid.Empty there.
    var claims = new List<Claim>
    {
        new(ClaimTypes.NameIdentifier, $"{admin.Id}"),
        new(ClaimTypes.Email, admin.Email),
        new(ClaimTypes.Name, $"{admin.FirstName} {admin.LastName}")
    };
    if (organisationId != null)
    {
        claims.Add(new Claim("org_id", $"{organisationId}"));
    }
    // A non-empty authentication type makes the identity count as authenticated.
    accessor.HttpContext = new DefaultHttpContext { User = new ClaimsPrincipal(new ClaimsIdentity(claims, "example")) };

    // Scoped services live for one run and are disposed when RunHooks returns.
    using var scope = provider.CreateScope();
    var services = scope.ServiceProvider;
    var contracts = services.GetRequiredService<IContractServiceProvider>();
    var billing = services.GetRequiredService<IBillingServiceProvider>();
    void Print(string step, object result) => Console.WriteLine($"{who}: {step}: {result}");
    // Prints "no contract" whenever Data is not a Contract, null included. The type name shows
    // which contract entity the mode stores.
    async Task<string> State() => (await billing.Get()).Data is Contract x ? $"{x.GetType().Name} {x.ContractStatusId}, auto renew {x.AutoRenew}, plan {x.Plan?.Name}" : "no contract";

    var now = DateTimeOffset.UtcNow;
    // With a start at now, the next renewal falls one month later, and the fee is the plan's 10.
    var model = new ContractViewModel { PlanId = plan.Id, AutoRenew = true, StartDate = now, NextRenewDate = now.AddMonths(1), SubscriptionFee = plan.SubscriptionFee };
    var authorization = services.GetRequiredService<ISessionAuthorization>();
    Print("may subscribe, manage plans, manage payment", $"{authorization.CanSubscribe()}, {authorization.CanManagePlans()}, {services.GetRequiredService<IPaymentAdminUserSession>().CanManagePayment()}");
    // Each step prints its Succeeded flag and then the reloaded state, and each operation takes
    // the contract that the matching billing getter returns just before it.
    Print("add contract", $"{(await contracts.AddContract2(model)).Succeeded}; {await State()}");
    var current = (await billing.GetForUpdate()).Data;
    // The null-conditional chain prints blanks rather than throwing when there is no contract or
    // term; the u format writes the universal sortable date.
    Print("get for update", $"current term {current?.CurrentTerm?.StartDate:u} to {current?.CurrentTerm?.EndDate:u}, fee {current?.CurrentTerm?.SubscriptionFee}");
    Print("cancel", $"{(await contracts.CancelContract(model, (await billing.GetForCancelling()).Data)).Succeeded}; {await State()}");
    Print("restore", $"{(await contracts.RestoreContract(model, (await billing.GetForRestore()).Data)).Succeeded}; {await State()}");
    Print("cancel changes", $"{(await contracts.CancelContractChanges(model, (await billing.GetForUpdate()).Data)).Succeeded}; {await State()}");

    var identity = services.GetRequiredService<PaymentSessionService>().GetPaymentIdentityContext();
    Print("payment identity", $"{identity.Id}, {identity.Email}, {identity.Name}");

    var notifications = services.GetRequiredService<ISubscriptionNotifications>();
    await notifications.SubscriptionCreated();
    await notifications.SubscriptionChanged();
    await notifications.SubscriptionCancelled();
    await notifications.SubscriptionRestored();
    await notifications.SubscriptionEnded();
    // The printed count is the five calls above. GetFullPath resolves the outbox against the
    // directory set at start and throws if the setting is absent.
    Print("notifications", $"5 mails to {admin.Email} in {Path.GetFullPath(configuration["SendGridConfig:OutboxFolder"])}");
    var resources = services.GetRequiredService<FeatureResourceProvider>().Resources;
    // An empty resource list prints "none".
    Print("feature resources", resources.Count == 0 ? "none" : string.Join(", ", resources));
}
