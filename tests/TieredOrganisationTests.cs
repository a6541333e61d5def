/*
 * Tests the tiered mode, where organisations carry a type and can own client organisations through
 * ParentCompanyId. Signup makes a top-level organisation, and the token and session report its
 * type and its missing parent. Clients are then added, listed, read, mailed again and patched
 * through api/clients under a CREATE-CLIENTS limit. Which types an admin may create, and which
 * clients it sees, depend on the caller's type and on the AssetManagerId or AssetControllerId
 * stored on each client. The helpers build request bodies and find an organisation through its
 * admin's email.
 */
using LANBERO.Subscriber.Organisations.SQL.Entities;
using LANBERO.Subscriber.TieredOrganisations.Enums;
using LANBERO.Subscriber.TieredOrganisations.SQL.Entities;
using LANBERO.Subscriptions.Plans.SQL.Entities;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json.Linq;
using static LANBERO.Subscriber.TieredOrganisations.Enums.OrganisationTypeId;

public class TieredOrganisationTests
{
    private const string Tiered = "TieredOrganisation";

    /// <summary>
    /// Signup body. The type becomes the organisation's SubscriberTypeId.
    /// </summary>
    private static object Org(string name, OrganisationTypeId type) => new { OrganisationName = name, OrganisationType = type };

    /// <summary>
    /// Body for adding a client: its admin user plus the client organisation's name and type. Name
    /// defaults to Client, which some tests look up by.
    /// </summary>
    private static object Client(string email, OrganisationTypeId type, string name = "Client") =>
        new { FirstName = "Cy", LastName = "Roe", ClientEmail = email, Name = name, OrganisationType = type };

    /// <summary>
    /// Gives the admin's organisation an Active contract allowing limit clients.
    /// </summary>
    private static void Clients(ApiHost api, string email, int limit) => api.Contract(email, ContractStatus.Active, ("CREATE-CLIENTS", limit));

    private static Guid OrgOf(DataContext.EF.Library.EntityDatabaseContext db, string email) =>
        db.Set<OrganisationUser>().Single(x => x.Email == email).OrganisationId;

    /// <summary>
    /// Loads the organisation that the given admin belongs to, with its management team.
    /// </summary>
    private static NTierOrganisation Organisation(ApiHost api, string email) =>
        api.Query(db => db.Set<NTierOrganisation>().Include(x => x.ManagementTeam).Single(x => x.Id == OrgOf(db, email)));

    [Fact]
    public async Task SignupMakesATopLevelOrganisationOfTheTypeAndTheTokenAndSessionCarryIt()
    {
        using var api = new ApiHost(Tiered);

        var token = await api.Member("ann@example.com", Org("Acme", AssetManager));

        var organisation = Organisation(api, "ann@example.com");
        var claims = new System.IdentityModel.Tokens.Jwt.JwtSecurityTokenHandler().ReadJwtToken(token).Claims.ToDictionary(x => x.Type, x => x.Value);
        var me = await api.Get("api/authenticate", token);
        // A top-level organisation has no parent company.
        Assert.Equal(("Acme", AssetManager, null), (organisation.Name, organisation.SubscriberTypeId, organisation.ParentCompanyId));
        Assert.Equal(organisation.Id.ToString(), claims["org_id"]);
        // parent_org is an empty string when there is no parent, and subscriber_type holds the
        // enum's name.
        Assert.Equal(("True", "", "AssetManager"), (claims["site_admin"], claims["parent_org"], claims["subscriber_type"]));
        Assert.Equal((int)AssetManager, (int)me.Body.SelectToken("data.organisationTypeId"));
        Assert.Equal(organisation.Id, (Guid)me.Body.SelectToken("data.organisationId"));
        Assert.Equal(organisation.ManagementTeam.AdminUserId, (Guid)me.Body.SelectToken("data.adminUserId"));
        // parentCompanyId is present as JSON null. If the field were missing, SelectToken would
        // return null and reading Type would throw.
        Assert.Equal(JTokenType.Null, me.Body.SelectToken("data.parentCompanyId").Type);
    }

    [Fact]
    public async Task RolesGiveTheOwnerSubscribersATopLevelAdminClientsAndAnAdminItsUsers()
    {
        using var api = new ApiHost(Tiered);
        var ann = await api.Member("ann@example.com", Org("Acme", AssetOwner));
        api.Contract("ann@example.com", ContractStatus.Active, ("CREATE-USERS", 5));
        await api.Post("api/organisation-user", new { FirstName = "Bob", LastName = "Ray", ClientEmail = "bob@example.com" }, ann);
        var bob = await api.Join("bob@example.com");

        // Ann, Acme's admin, may use clients and users but not subscribers.
        var annStatuses = new[] { (await api.Get("api/clients", ann)).Status, (await api.Get("api/organisation-user", ann)).Status, (await api.Get("api/subscribers", ann)).Status };
        // Bob, a plain member, is refused both.
        var bobStatuses = new[] { (await api.Get("api/clients", bob)).Status, (await api.Get("api/organisation-user", bob)).Status };
        // Ann's token was issued before MakeOwner, and that same token reaches subscribers
        // afterwards.
        api.MakeOwner("ann@example.com");

        Assert.Equal(new[] { 200, 200, 403 }, annStatuses);
        Assert.Equal(new[] { 403, 403 }, bobStatuses);
        Assert.Equal(200, (await api.Get("api/subscribers", ann)).Status);
    }

    [Theory]
    [InlineData(AssetOwner, 403)]
    [InlineData(AssetManager, 200)]
    [InlineData(AssetController, 200)]
    public async Task AClientsAdminHasTheClientRoleOnlyForAManagerOrControllerType(OrganisationTypeId type, int clients)
    {
        using var api = new ApiHost(Tiered);
        // The top organisation is a controller so it may add the client. The client's type is then
        // rewritten in the database to the type under test.
        var owner = await api.Member("own@example.com", Org("Top", AssetController));
        Clients(api, "own@example.com", 5);
        await api.Post("api/clients", Client("cy@example.com", AssetOwner), owner);
        // ExecuteUpdate sets the type directly, past the API's rules on which types a controller
        // may create.
        api.Query(db => db.Set<NTierOrganisation>().Where(x => x.Name == "Client").ExecuteUpdate(x => x.SetProperty(y => y.SubscriberTypeId, type)));

        var token = await api.Join("cy@example.com");

        // An owner-type client's admin gets 403 on clients, while users stay open to it in every
        // case.
        Assert.Equal(clients, (await api.Get("api/clients", token)).Status);
        Assert.Equal(200, (await api.Get("api/organisation-user", token)).Status);
    }

    [Fact]
    public async Task AnAdminAddsListsReadsMailsAgainAndPatchesItsClients()
    {
        using var api = new ApiHost(Tiered);
        var token = await api.Member("ann@example.com", Org("Acme", AssetManager));
        Clients(api, "ann@example.com", 5);

        // Repeating the email answers 200 with errors and creates no second client. Later lookups
        // by cy's email still find a single organisation named Cyco.
        var added = await api.Post("api/clients", Client("cy@example.com", AssetOwner, "Cyco"), token);
        var again = await api.Post("api/clients", Client("cy@example.com", AssetOwner, "Cyco Again"), token);
        var client = Organisation(api, "cy@example.com");
        // A child organisation is added under the client directly, so its clientCount becomes 1.
        api.Query(db => { db.Add(new NTierOrganisation { Name = "Sub", ParentCompanyId = client.Id }); return db.SaveChanges(); });
        var list = await api.Get("api/clients", token);
        var read = await api.Get($"api/clients/{client.Id}", token);
        var resent = await api.Post("api/clients/resend-email", new { client.Id }, token);
        var patched = await api.Send(HttpMethod.Patch, $"api/clients/{client.Id}", new
        {
            FirstName = "Cyd", LastName = "Moe", Name = "Cyco Two", OrganisationType = ManagerOwner, AccountActivated = true, AccountLocked = false, PasswordLocked = true
        }, token);

        Assert.True((bool)added.Body.SelectToken("data.result"));
        Assert.Equal(200, again.Status);
        Assert.NotEmpty(again.Body["errors"]);
        Assert.Equal(Organisation(api, "ann@example.com").Id, client.ParentCompanyId);
        var mails = api.Mails("cy@example.com");
        // Two mails: the first add and the resend. The refused repeat sends none.
        Assert.Equal(2, mails.Length);
        // The subject starts with the parent organisation's name.
        Assert.All(mails, x => Assert.Contains("Subject: Acme: Welcome.", x));
        Assert.All(mails, x => Assert.Contains(api.MailedCode("cy@example.com", "REG"), x));
        var item = Assert.Single(list.Body.SelectToken("data.items"));
        // usersCount counts the client's admin, and clientCount counts Sub.
        Assert.Equal(("Cyco", 1, 1), ((string)item["name"], (int)item["usersCount"], (int)item["clientCount"]));
        Assert.Equal(("Cyco", "cy@example.com"), ((string)read.Body.SelectToken("data.name"), (string)read.Body.SelectToken("data.clientEmail")));
        Assert.True((bool)resent.Body["data"]);
        Assert.True((bool)patched.Body["data"]);
        var after = api.Query(db => db.Set<NTierOrganisationUser>().Include(x => x.Organisation).Include(x => x.UserAccount).Single(x => x.Email == "cy@example.com"));
        // One patch changes the admin's names and the organisation's name and type.
        Assert.Equal(("Cyd", "Moe", "Cyco Two", ManagerOwner), (after.FirstName, after.LastName, after.Organisation.Name, ((NTierOrganisation)after.Organisation).SubscriberTypeId));
        Assert.Equal((true, false), (after.UserAccount.AccountActivated, after.UserAccount.AccountLocked));
    }

    /// <summary>
    /// A manager may add an owner type but not a manager or controller. A controller may add a
    /// manager but not a ControllerOwner.
    /// </summary>
    [Theory]
    [InlineData(AssetManager, AssetOwner, 200)]
    [InlineData(AssetManager, AssetManager, 400)]
    [InlineData(AssetManager, AssetController, 400)]
    [InlineData(AssetController, AssetManager, 200)]
    [InlineData(AssetController, ControllerOwner, 400)]
    public async Task AManagerMayNotAddAManagerAControllerMayAndNeitherAddsAController(OrganisationTypeId caller, OrganisationTypeId type, int status)
    {
        using var api = new ApiHost(Tiered);
        var token = await api.Member("ann@example.com", Org("Acme", caller));
        Clients(api, "ann@example.com", 5);

        var result = await api.Post("api/clients", Client("cy@example.com", type), token);

        Assert.Equal(status, result.Status);
        var acme = Organisation(api, "ann@example.com").Id;
        var client = api.Query(db => db.Set<NTierOrganisation>().SingleOrDefault(x => x.Name == "Client"));
        // A refused add leaves no client behind.
        Assert.Equal(status == 200, client != null);
        if (client != null)
        {
            // The creator's organisation id goes into AssetManagerId or AssetControllerId
            // according to the creator's type, and the other stays null.
            Assert.Equal(caller == AssetManager ? acme : null, client.AssetManagerId);
            Assert.Equal(caller == AssetController ? acme : null, client.AssetControllerId);
        }
    }

    [Fact]
    public async Task AManagerSeesClientsByManagerAControllerByControllerAndTheOwnerAll()
    {
        using var api = new ApiHost(Tiered);
        var manager = await api.Member("man@example.com", Org("Man", AssetManager));
        var controller = await api.Member("con@example.com", Org("Con", AssetController));
        Clients(api, "man@example.com", 5);
        Clients(api, "con@example.com", 5);
        // Man, a manager, adds OfMan. Con, a controller, adds OfCon, a manager type, and OfCon's
        // admin then adds OfBoth.
        await api.Post("api/clients", Client("a@example.com", AssetOwner, "OfMan"), manager);
        await api.Post("api/clients", Client("b@example.com", AssetManager, "OfCon"), controller);
        var subManager = await api.Join("b@example.com");
        Clients(api, "b@example.com", 5);
        await api.Post("api/clients", Client("c@example.com", AssetOwner, "OfBoth"), subManager);
        api.MakeOwner("man@example.com");

        async Task<string[]> Names(string token) =>
            (await api.Get("api/clients", token)).Body.SelectToken("data.items").Select(x => (string)x["name"]).Order().ToArray();

        // The sub-manager sees only the client it added.
        Assert.Equal(new[] { "OfBoth" }, await Names(subManager));
        // The controller sees its own client and the one added beneath it.
        Assert.Equal(new[] { "OfBoth", "OfCon" }, await Names(controller));
        // Man is owner and sees all three, including clients it has no link to.
        Assert.Equal(new[] { "OfBoth", "OfCon", "OfMan" }, await Names(manager));
        var ofMan = Organisation(api, "a@example.com").Id;
        Assert.True((bool)(await api.Get($"api/clients/{ofMan}", manager)).Body["succeeded"]);
        // Reading one client by id follows the same visibility, so Con cannot read OfMan.
        Assert.False((bool)(await api.Get($"api/clients/{ofMan}", controller)).Body["succeeded"]);
    }

    /// <summary>
    /// The cases are: no contract; a Cancelled contract; a limit of 2 with one existing client,
    /// which leaves room; and a limit of 2 with two existing clients, which is full. So existing
    /// children count toward the limit.
    /// </summary>
    [Theory]
    [InlineData(null, 0, 0, 403)]
    [InlineData(ContractStatus.Cancelled, 5, 0, 403)]
    [InlineData(ContractStatus.Active, 2, 1, 200)]
    [InlineData(ContractStatus.Active, 2, 2, 403)]
    public async Task TheClientLimitRefusesWithoutALiveContractAndAtThePlansLimit(ContractStatus? status, int limit, int existing, int expected)
    {
        using var api = new ApiHost(Tiered);
        var token = await api.Member("ann@example.com", Org("Acme", AssetManager));
        if (status != null)
        {
            api.Contract("ann@example.com", status.Value, ("CREATE-CLIENTS", limit));
        }
        var acme = Organisation(api, "ann@example.com").Id;
        // Existing clients are inserted directly as Acme's children, with no admin users.
        api.Query(db => { db.AddRange(Enumerable.Range(0, existing).Select(i => new NTierOrganisation { Name = $"Old{i}", ParentCompanyId = acme })); return db.SaveChanges(); });

        var result = await api.Post("api/clients", Client("cy@example.com", AssetOwner), token);

        Assert.Equal(expected, result.Status);
        // The child count grows by one only on success.
        Assert.Equal(existing + (expected == 200 ? 1 : 0), api.Query(db => db.Set<NTierOrganisation>().Count(x => x.ParentCompanyId == acme)));
    }

    [Fact]
    public async Task SetupStatusIsTheCallersOrganisationsAndBypassedForAClient()
    {
        using var api = new ApiHost(Tiered);
        var token = await api.Member("ann@example.com", Org("Acme", AssetManager));
        Clients(api, "ann@example.com", 5);
        await api.Post("api/clients", Client("cy@example.com", AssetOwner), token);
        var client = await api.Join("cy@example.com");

        var own = (await api.Get("api/setup-status", token)).Body.SelectToken("data");
        var ofClient = (await api.Get("api/setup-status", client)).Body.SelectToken("data");

        // Right after signup, Ann's email is verified and her details are configured, so setup is
        // neither bypassed nor shown.
        Assert.Equal((true, true, false, false), ((bool)own["emailVerified"], (bool)own["hasDetailsConfigured"], (bool)own["byPassSetup"], (bool)own["showSetup"]));
        // A client's admin bypasses setup.
        Assert.Equal((true, false), ((bool)ofClient["byPassSetup"], (bool)ofClient["showSetup"]));
        // Without a token the endpoint answers 401.
        Assert.Equal(401, (await api.Get("api/setup-status")).Status);
    }

    [Fact]
    public async Task TheOwnersSubscribersAreTheTopLevelAdminsWithTheirCounts()
    {
        using var api = new ApiHost(Tiered);
        var token = await api.Member("ann@example.com", Org("Acme", AssetManager));
        await api.Member("eve@example.com", Org("Other", AssetOwner));
        api.Contract("ann@example.com", ContractStatus.Active, ("CREATE-CLIENTS", 5), ("CREATE-USERS", 5));
        await api.Post("api/clients", Client("cy@example.com", AssetOwner), token);
        await api.Post("api/organisation-user", new { FirstName = "Bob", LastName = "Ray", ClientEmail = "bob@example.com" }, token);
        api.MakeOwner("ann@example.com");

        // Sorted by email, because the list's order is not part of the check.
        var items = (await api.Get("api/subscribers", token)).Body.SelectToken("data.items").OrderBy(x => (string)x["clientEmail"]).ToArray();
        var filtered = await api.Get("api/subscribers?filter=Oth", token);

        Assert.Equal(new[] { "ann@example.com", "eve@example.com" }, items.Select(x => (string)x["clientEmail"]));
        // Acme counts Ann and Bob as users and Cy's organisation as its one client. Cy's admin is
        // not listed.
        Assert.Equal(("Acme", 2, 1), ((string)items[0]["name"], (int)items[0]["usersCount"], (int)items[0]["clientCount"]));
        Assert.Equal(("Other", 1, 0), ((string)items[1]["name"], (int)items[1]["usersCount"], (int)items[1]["clientCount"]));
        // filter=Oth matches only Other.
        Assert.Equal("eve@example.com", (string)Assert.Single(filtered.Body.SelectToken("data.items"))["clientEmail"]);
    }

    [Fact]
    public async Task AnAdminAddsListsReadsAndPatchesItsOrganisationsUsers()
    {
        using var api = new ApiHost(Tiered);
        var token = await api.Member("ann@example.com", Org("Acme", AssetManager));
        api.Contract("ann@example.com", ContractStatus.Active, ("CREATE-USERS", 5));

        var added = await api.Post("api/organisation-user", new { FirstName = "Bob", LastName = "Ray", ClientEmail = "bob@example.com" }, token);
        var bob = api.Query(db => db.Set<NTierOrganisationUser>().Single(x => x.Email == "bob@example.com"));
        var list = await api.Get("api/organisation-user", token);
        // This patch sends only the names.
        await api.Send(HttpMethod.Patch, $"api/organisation-user/{bob.Id}", new { FirstName = "Robert", LastName = "Ray" }, token);
        var read = await api.Get($"api/organisation-user/{bob.Id}", token);

        Assert.True((bool)added.Body.SelectToken("data.result"));
        Assert.Equal(Organisation(api, "ann@example.com").Id, bob.OrganisationId);
        // Two items: Ann and Bob.
        Assert.Equal(2, list.Body.SelectToken("data.items").Count());
        Assert.Equal("Robert", (string)read.Body.SelectToken("data.firstName"));
        // Bob is mailed exactly once.
        Assert.Single(api.Mails("bob@example.com"));
    }
}
