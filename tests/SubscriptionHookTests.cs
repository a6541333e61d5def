/*
 * Drives the services that the subscriptions and payments code calls directly, without HTTP, in
 * each of the host's modes. Host signs members up; As puts a user's claims on the request context
 * and opens a scope, and services are then resolved from that scope. So As must run before
 * resolving, and each test disposes the scope. NewContract builds a contract model on a freshly
 * stored plan, and Stored reads back the persisted state. The theories run per mode and check that
 * Basic keys contracts and payment identity on the user and Organisation mode on the user's
 * organisation.
 */
using System.Security.Claims;
using LANBERO.Payments.Providers.UserSession.Interfaces;
using LANBERO.Subscriber.Individual.SQL.Entities;
using LANBERO.Subscriber.Organisations.SQL.Entities;
using LANBERO.Subscriptions.Plans.Providers.Feature;
using LANBERO.Subscriptions.Plans.Providers.Services;
using LANBERO.Subscriptions.Plans.Providers.Services.Interfaces;
using LANBERO.Subscriptions.Plans.Providers.UserSession.Interfaces;
using LANBERO.Subscriptions.Plans.Services.Interfaces;
using LANBERO.Subscriptions.Plans.SQL.Entities;
using LANBERO.Subscriptions.Plans.ViewModels;
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;

/// <summary>
/// The hooks the subscriptions and payments libraries call, resolved from the API's own registrations
/// with a signed-in user on the request context they read.
/// </summary>
public class SubscriptionHookTests
{
    /// <summary>
    /// Basic mode signs members up with no organisation details. Other modes give each member an
    /// organisation named after their email, so no two members share one.
    /// </summary>
    private static async Task<ApiHost> Host(string mode, params string[] emails)
    {
        var host = new ApiHost(mode);
        foreach (var email in emails)
        {
            await host.Member(email, mode == "Basic" ? null : new { OrganisationName = $"Org of {email}" });
        }

        return host;
    }

    /// <summary>
    /// Single by email holds because each test signs up distinct emails.
    /// </summary>
    private static User UserOf(ApiHost host, string email) => host.Query(db => db.Set<User>().Single(x => x.Email == email));

    /// <summary>
    /// Puts the user's claims, as the API's token carries them, on the request context and opens a
    /// scope. Synchronous, so the context stays set in the calling test.
    /// </summary>
    private static IServiceScope As(ApiHost host, string email, params string[] roles)
    {
        var user = UserOf(host, email);
        var claims = new List<Claim>
        {
            new(ClaimTypes.NameIdentifier, $"{user.Id}"),
            new(ClaimTypes.Email, user.Email),
            new(ClaimTypes.Name, $"{user.FirstName} {user.LastName}")
        };
        // Only organisation members get org_id. A Basic user has no organisation claim.
        if (user is OrganisationUser member)
        {
            claims.Add(new Claim("org_id", $"{member.OrganisationId}"));
        }
        // Roles are only the ones passed in, so without OWNER the user lacks every owner right.
        claims.AddRange(roles.Select(x => new Claim(ClaimTypes.Role, x)));

        // Set on the accessor from the root provider before the scope is created. Services
        // resolved from the scope then read this user.
        host.Services.GetRequiredService<IHttpContextAccessor>().HttpContext = new DefaultHttpContext { User = new ClaimsPrincipal(new ClaimsIdentity(claims, "test")) };
        return host.Services.CreateScope();
    }

    /// <summary>
    /// Stores a new plan named Team and returns a model for a contract that started a minute ago
    /// and renews a month after its start.
    /// </summary>
    private static ContractViewModel NewContract(ApiHost host)
    {
        var planId = host.Query(db =>
        {
            var plan = new Plan { Name = "Team", SubscriptionFee = 10m };
            db.Add(plan);
            db.SaveChanges();
            return plan.Id;
        });
        // Whole seconds: the stored dates keep milliseconds only.
        var start = DateTimeOffset.FromUnixTimeSeconds(DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 60);
        // AutoRenew starts true so the tests can see cancelling turn it off and restoring turn it
        // back on.
        return new ContractViewModel { PlanId = planId, AutoRenew = true, StartDate = start, NextRenewDate = start.AddMonths(1), SubscriptionFee = 10m };
    }

    private static (ContractStatus, bool) Stored(ApiHost host, Guid id)
    {
        // AsNoTracking, so the status and renewal flag come from the row as stored rather than
        // from an entity the context may already track.
        var contract = host.Query(db => db.Set<Contract>().AsNoTracking().Single(x => x.Id == id));
        return (contract.ContractStatusId, contract.AutoRenew);
    }

    [Theory]
    [InlineData("Basic")]
    [InlineData("Organisation")]
    public async Task ContractProviderKeepsTheSessionsContractThroughItsLife(string mode)
    {
        using var host = await Host(mode, "ann@example.com");
        var model = NewContract(host);
        var user = UserOf(host, "ann@example.com");
        using var scope = As(host, "ann@example.com");
        var contracts = scope.ServiceProvider.GetRequiredService<IContractServiceProvider>();
        var billing = scope.ServiceProvider.GetRequiredService<IBillingServiceProvider>();

        // Get then finds the stored contract as the session's current one.
        Assert.True((await contracts.AddContract2(model)).Data);
        var contract = (await billing.Get()).Data;
        Assert.Equal("Team", contract.Plan.Name);
        // The contract's owner id is the user in Basic mode and the user's organisation otherwise.
        Assert.Equal(mode == "Basic" ? user.Id : ((OrganisationUser)user).OrganisationId,
            contract is SubscriberContract own ? own.UserId : ((OrganisationContract)contract).OrganisationId);
        // Adding also writes exactly one term on the same plan, running from the model's start
        // date to its next renewal date.
        var term = Assert.Single(host.Query(db => db.Set<ContractTerm>().Where(x => x.ContractId == contract.Id).ToList()));
        Assert.Equal((model.StartDate, model.NextRenewDate, model.PlanId), (term.StartDate, term.EndDate, term.PlanId));

        // GetForCancelling supplies the contract only while it is Active, and GetForRestore only
        // while it is Pending_Cancel.
        Assert.True((await contracts.CancelContract(model, (await billing.GetForCancelling()).Data)).Data);
        // Cancelling does not end the contract: it becomes Pending_Cancel with auto renew off.
        // Restoring sets both back.
        Assert.Equal((ContractStatus.Pending_Cancel, false), Stored(host, contract.Id));
        Assert.True((await contracts.RestoreContract(model, (await billing.GetForRestore()).Data)).Data);
        Assert.Equal((ContractStatus.Active, true), Stored(host, contract.Id));

        // Dropping the changes of a cancelled contract undoes the cancellation too.
        await contracts.CancelContract(model, (await billing.GetForCancelling()).Data);
        // Get still returns the contract while it is Pending_Cancel, so it can be passed here.
        Assert.True((await contracts.CancelContractChanges(model, (await billing.Get()).Data)).Data);
        Assert.Equal((ContractStatus.Active, true), Stored(host, contract.Id));

        // Another kind of contract is left alone.
        Assert.False((await contracts.CancelContract(model, new Contract { Id = contract.Id })).Data);
        Assert.Equal((ContractStatus.Active, true), Stored(host, contract.Id));
    }

    [Theory]
    [InlineData("Basic")]
    [InlineData("Organisation")]
    public async Task BillingLookupsFilterByStatusAndSeeOnlyTheCallersContract(string mode)
    {
        using var host = await Host(mode, "ann@example.com", "bob@example.com");
        var model = NewContract(host);
        // own ends as Ann's contract id, because ??= keeps the first value through Bob's pass.
        Guid? own = null;
        // Bob's contract is the newest and stays Active: no lookup of Ann's falls back to it.
        foreach (var email in new[] { "ann@example.com", "bob@example.com" })
        {
            using var scope = As(host, email);
            await scope.ServiceProvider.GetRequiredService<IContractServiceProvider>().AddContract2(model);
            own ??= (await scope.ServiceProvider.GetRequiredService<IBillingServiceProvider>().Get()).Data.Id;
        }

        foreach (var status in new[] { ContractStatus.Active, ContractStatus.Pending_Cancel, ContractStatus.Cancelled })
        {
            // ExecuteUpdate writes the status straight to the row, so each pass starts from
            // exactly this status whatever the last pass left.
            host.Query(db => db.Set<Contract>().Where(x => x.Id == own).ExecuteUpdate(x => x.SetProperty(y => y.ContractStatusId, status)));
            using var scope = As(host, "ann@example.com");
            var billing = scope.ServiceProvider.GetRequiredService<IBillingServiceProvider>();

            // Get returns the caller's contract whatever its status, Cancelled included.
            Assert.Equal(own, (await billing.Get()).Data?.Id);
            // In every case that does not match, the lookup yields null rather than Bob's Active
            // contract.
            Assert.Equal(status == ContractStatus.Active ? own : null, (await billing.GetForCancelling()).Data?.Id);
            Assert.Equal(status == ContractStatus.Pending_Cancel ? own : null, (await billing.GetForRestore()).Data?.Id);
            // GetForUpdate also needs Active, and it loads the current term, whose end matches the
            // next renewal date. When the lookup finds nothing, both sides of the check are null.
            var update = (await billing.GetForUpdate()).Data;
            Assert.Equal(status == ContractStatus.Active ? own : null, update?.Id);
            Assert.Equal(update?.NextRenewDate, update?.CurrentTerm?.EndDate);
        }
    }

    [Theory]
    [InlineData("Basic")]
    [InlineData("Organisation")]
    public async Task PaymentIdentityIsTheSessionsUserOrOrganisation(string mode)
    {
        using var host = await Host(mode, "ann@example.com");
        var user = UserOf(host, "ann@example.com");
        using var scope = As(host, "ann@example.com");

        var identity = scope.ServiceProvider.GetRequiredService<PaymentSessionService>().GetPaymentIdentityContext();

        // The payment id is the organisation's id in Organisation mode and the user's id in Basic
        // mode, formatted as a string.
        Assert.Equal($"{(user is OrganisationUser member ? member.OrganisationId : user.Id)}", identity.Id);
        // The name joins the user's first and last names.
        Assert.Equal(("ann@example.com", "Ann Lee"), (identity.Email, identity.Name));
    }

    [Fact]
    public async Task NotificationsMailTheSessionsEmail()
    {
        using var host = await Host("Basic", "ann@example.com");
        // Counts the mails already sent, so only the notifications' mails are checked.
        var before = host.Mails("ann@example.com").Length;
        using var scope = As(host, "ann@example.com");
        var notifications = scope.ServiceProvider.GetRequiredService<ISubscriptionNotifications>();

        await notifications.SubscriptionCreated();
        await notifications.SubscriptionChanged();
        await notifications.SubscriptionCancelled();
        await notifications.SubscriptionRestored();
        await notifications.SubscriptionEnded();

        // The outbox orders by the millisecond, so mails sent in one are compared as a set.
        var subjects = host.Mails("ann@example.com").Skip(before).Select(x => x.Split('\n')[1]).Order();
        Assert.Equal(new[]
        {
            "Subject: Subscription auto renewal has been cancelled.", "Subject: Subscription created.", "Subject: Subscription has been cancelled.",
            "Subject: Subscription has been re-instated.", "Subject: Subscription modified."
        }, subjects);
    }

    [Fact]
    public async Task OnlyTheOwnerManagesPlansAndPayments()
    {
        using var host = await Host("Basic", "ann@example.com");
        // Runs once with no roles and once with OWNER.
        foreach (var (roles, owner) in new[] { (new string[0], false), (new[] { "OWNER" }, true) })
        {
            using var scope = As(host, "ann@example.com", roles);
            var authorization = scope.ServiceProvider.GetRequiredService<ISessionAuthorization>();

            // Subscribing needs no role, but managing plans and payments needs OWNER.
            Assert.True(authorization.CanSubscribe());
            Assert.Equal(owner, authorization.CanManagePlans());
            Assert.Equal(owner, scope.ServiceProvider.GetRequiredService<IPaymentAdminUserSession>().CanManagePayment());
        }
    }

    /// <summary>
    /// Each mode lists its own limited resources: none in Basic, users in Organisation, users then
    /// clients in the tiered mode. The order matters, since they are joined with commas.
    /// </summary>
    [Theory]
    [InlineData("Basic", "")]
    [InlineData("Organisation", "CREATE-USERS")]
    [InlineData("TieredOrganisation", "CREATE-USERS,CREATE-CLIENTS")]
    public void FeatureResourcesAreTheModesLimits(string mode, string resources)
    {
        using var host = new ApiHost(mode);
        using var scope = host.Services.CreateScope();

        Assert.Equal(resources, string.Join(",", scope.ServiceProvider.GetRequiredService<FeatureResourceProvider>().Resources));
    }
}
