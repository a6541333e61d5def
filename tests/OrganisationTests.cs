/*
 * Integration tests for the Organisation mode of the API. Each test builds a fresh ApiHost, signs
 * members up through Member, and checks both HTTP responses and rows read back through Query.
 * Signup is expected to create an organisation whose management team names the signing-up user as
 * admin, and to issue a token carrying org_id and site_admin claims. Adding users depends on a
 * CREATE-USERS limit on a contract set up with Contract, and the user endpoints stay within the
 * caller's organisation. The subscribers endpoints answer only a member made owner with MakeOwner.
 */
using LANBERO.Subscriber.Organisations.SQL.Entities;
using LANBERO.Subscriptions.Plans.SQL.Entities;
using Microsoft.EntityFrameworkCore;

public class OrganisationTests
{
    /// <summary>
    /// Organisation part of the signup details for the first member. Tests that need a second,
    /// separate organisation pass a different name.
    /// </summary>
    private static readonly object Acme = new { OrganisationName = "Acme" };

    /// <summary>
    /// Body for adding a user. Only the email varies, so a test can add several users and find each
    /// one afterwards by email.
    /// </summary>
    private static object NewUser(string email) => new { FirstName = "Bob", LastName = "Ray", ClientEmail = email };

    [Fact]
    public async Task SignupStoresTheAdminWithItsOrganisationAndManagementTeam()
    {
        using var api = new ApiHost("Organisation");

        var token = await api.Member("ann@example.com", Acme);

        // Single() holds because only Ann has signed up, so exactly one OrganisationUser exists.
        // The Include loads the organisation and its management team for the assertions.
        var admin = api.Query(db => db.Set<OrganisationUser>().Include(x => x.Organisation.ManagementTeam).Single());
        Assert.Equal("Acme", admin.Organisation.Name);
        // The management team points back at the signing-up user as its admin.
        Assert.Equal(admin.Id, admin.Organisation.ManagementTeam.AdminUserId);
        Assert.NotNull(token);
    }

    [Fact]
    public async Task TheTokenCarriesTheOrganisationAndTheSessionItsAdmin()
    {
        using var api = new ApiHost("Organisation");
        var token = await api.Member("ann@example.com", Acme);
        var admin = api.Query(db => db.Set<OrganisationUser>().Single());

        // Reads the JWT without validating it, only to inspect its claims. ToDictionary throws if
        // any claim type appears twice.
        var claims = new System.IdentityModel.Tokens.Jwt.JwtSecurityTokenHandler().ReadJwtToken(token).Claims.ToDictionary(x => x.Type, x => x.Value);
        var me = await api.Get("api/authenticate", token);

        Assert.Equal(admin.OrganisationId.ToString(), claims["org_id"]);
        // Compared as the string True, which is how a .NET boolean formats.
        Assert.Equal("True", claims["site_admin"]);
        Assert.Equal(admin.Id, (Guid)me.Body.SelectToken("data.adminUserId"));
    }

    [Fact]
    public async Task TheAdminAddsListsReadsAndPatchesTheUsersOfItsOwnOrganisationOnly()
    {
        using var api = new ApiHost("Organisation");
        var token = await api.Member("ann@example.com", Acme);
        var otherToken = await api.Member("eve@example.com", new { OrganisationName = "Other" });
        // Bob's add is refused without an Active contract granting CREATE-USERS, as the limit
        // theory shows. A limit of 5 leaves room.
        api.Contract("ann@example.com", ContractStatus.Active, ("CREATE-USERS", 5));

        var added = await api.Post("api/organisation-user", NewUser("bob@example.com"), token);
        // An empty body is refused with 400 and creates no user.
        var empty = await api.Post("api/organisation-user", "", token);
        var bob = api.Query(db => db.Set<OrganisationUser>().Include(x => x.UserAccount).Include(x => x.UserPassword).Single(x => x.Email == "bob@example.com"));
        var list = await api.Get("api/organisation-user", token);
        var patched = await api.Send(HttpMethod.Patch, $"api/organisation-user/{bob.Id}",
            new { FirstName = "Robert", LastName = "Ray", ClientEmail = "new@example.com", AccountActivated = true, AccountLocked = false, PasswordLocked = true }, token);
        var read = await api.Get($"api/organisation-user/{bob.Id}", token);
        var fromOther = await api.Get($"api/organisation-user/{bob.Id}", otherToken);

        Assert.True((bool)added.Body.SelectToken("data.result"));
        Assert.Equal(400, empty.Status);
        Assert.Equal(api.Query(db => db.Set<OrganisationUser>().Single(x => x.Email == "ann@example.com").OrganisationId), bob.OrganisationId);
        // A new user starts locked and not activated.
        Assert.True(bob.UserAccount.AccountLocked);
        Assert.False(bob.UserAccount.AccountActivated);
        // Exactly one mail goes to Bob, and it contains his activation code.
        Assert.Contains(bob.UserAccount.ActivationCode, Assert.Single(api.Mails("bob@example.com")));
        // The count is 2: Ann and Bob. Eve is in another organisation.
        Assert.Equal(2, (int)list.Body.SelectToken("data.count"));
        Assert.True((bool)patched.Body["data"]);
        Assert.Equal("Robert", (string)read.Body.SelectToken("data.firstName"));
        Assert.Equal("bob@example.com", (string)read.Body.SelectToken("data.clientEmail"));
        Assert.True((bool)read.Body.SelectToken("data.accountActivated"));
        // Eve's token cannot read Bob, who belongs to Acme.
        Assert.False((bool)fromOther.Body["succeeded"]);
        Assert.Equal(1, (int)(await api.Get("api/organisation-user", otherToken)).Body.SelectToken("data.count"));
    }

    /// <summary>
    /// The cases are: no contract; Pending_Cancel with room; Active with a limit of 2, where Ann
    /// plus Bob fit; and Active with a limit of 1, which Ann alone fills. So the admin counts
    /// toward the limit, and only an Active contract grants it.
    /// </summary>
    [Theory]
    [InlineData(null, 0, 403)]
    [InlineData(ContractStatus.Pending_Cancel, 5, 403)]
    [InlineData(ContractStatus.Active, 2, 200)]
    [InlineData(ContractStatus.Active, 1, 403)]
    public async Task TheUserLimitFollowsTheOrganisationsLiveContract(ContractStatus? status, int limit, int expected)
    {
        using var api = new ApiHost("Organisation");
        var token = await api.Member("ann@example.com", Acme);
        if (status.HasValue)
        {
            api.Contract("ann@example.com", status.Value, ("CREATE-USERS", limit));
        }

        var response = await api.Post("api/organisation-user", NewUser("bob@example.com"), token);

        Assert.Equal(expected, response.Status);
        // Bob's row exists exactly when the request succeeded, so a refused add leaves nothing
        // behind.
        Assert.Equal(expected == 200, api.Query(db => db.Set<OrganisationUser>().Any(x => x.Email == "bob@example.com")));
    }

    [Fact]
    public async Task OnlyTheAdminGetsTheUserRolesAndTheOwnerListsTheAdmins()
    {
        using var api = new ApiHost("Organisation");
        var adminToken = await api.Member("ann@example.com", Acme);
        // Eve's organisation gives the owner's list a third entry.
        await api.Member("eve@example.com", new { OrganisationName = "Other" });
        api.Contract("ann@example.com", ContractStatus.Active, ("CREATE-USERS", 5));
        await api.Post("api/organisation-user", NewUser("bob@example.com"), adminToken);
        // Join gives a token for Bob, a plain member of Acme.
        var memberToken = await api.Join("bob@example.com");
        api.MakeOwner("eve@example.com");
        // Eve's new sign-in, after MakeOwner, gives the token used on the subscribers endpoints.
        var ownerToken = await api.SignIn("eve@example.com");

        var member = await api.Get("api/organisation-user", memberToken);
        var added = await api.Post("api/subscribers", new { Name = "Added", FirstName = "Cy", LastName = "Lo", ClientEmail = "cy@example.com" }, ownerToken);
        var admins = await api.Get("api/subscribers", ownerToken);
        var filtered = await api.Get("api/subscribers?filter=Ac", ownerToken);
        // A subscriber is read by its admin user's id, not by the organisation's.
        var acme = await api.Get($"api/subscribers/{api.Query(db => db.Set<OrganisationUser>().Single(x => x.Email == "ann@example.com").Id)}", ownerToken);
        var notOwner = await api.Get("api/subscribers", adminToken);

        Assert.Equal(403, member.Status);
        Assert.True((bool)added.Body.SelectToken("data.result"));
        // Sorted first, because the list's order is not part of the check.
        Assert.Equal(new[] { "Acme", "Added", "Other" }, admins.Body.SelectToken("data.items").Select(x => (string)x["name"]).Order());
        Assert.Equal("Acme", (string)Assert.Single(filtered.Body.SelectToken("data.items"))["name"]);
        Assert.Equal("ann@example.com", (string)acme.Body.SelectToken("data.clientEmail"));
        Assert.Equal(403, notOwner.Status);
        // In this mode api/clients answers 404.
        Assert.Equal(404, (await api.Get("api/clients", ownerToken)).Status);
    }
}
