using LANBERO.Subscriber.Individual.SQL.Entities;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json.Linq;

public class IndividualSubscriberTests
{
    [Fact]
    public async Task SignupStoresAHashedPasswordAndMailsTheActivationCodeOnly()
    {
        using var api = new ApiHost();

        var result = await api.SignUp("ann@example.com");

        Assert.True((bool)result["succeeded"]);
        Assert.Equal("", (string)result.SelectToken("data.authenticationCode"));
        var stored = api.Query(db => db.Set<User>().Include(x => x.UserPassword).Include(x => x.UserAccount).Single());
        Assert.NotEqual("Secret123!", stored.UserPassword.Password);
        Assert.True(Utilities.PasswordUtility.BCryptVerifyPassword("Secret123!", stored.UserPassword.Password));
        var mail = Assert.Single(api.Mails("ann@example.com"));
        Assert.Contains("Subject: Welcome. Your account activation link.", mail);
        Assert.Contains(stored.UserAccount.ActivationCode, mail);
    }

    [Fact]
    public async Task SignupRefusesAnEmptyBodyAndASecondAccountForOneEmail()
    {
        using var api = new ApiHost();
        await api.SignUp("ann@example.com");

        var empty = await api.Post("api/signup", "");
        var again = await api.SignUp("ann@example.com");

        Assert.Equal(400, empty.Status);
        Assert.Equal("No information provided", (string)empty.Body.SelectToken("errors[0].description"));
        Assert.False((bool)again["succeeded"]);
        Assert.Single(api.Mails("ann@example.com"));
    }

    [Fact]
    public async Task ActivationByCodeOrByOtpUnlocksTheAccountAndMailsIt()
    {
        using var api = new ApiHost();
        await api.SignUp("ann@example.com");
        await api.SignUp("bob@example.com", new { Password = new { Password = "Secret123!", PasswordLocked = true } });
        var bob = api.Query(db => db.Set<UserAccount>().Single(x => x.User.Email == "bob@example.com"));

        var byCode = await api.Post("api/signup/activate-account", new { ActivationCode = api.MailedCode("ann@example.com", "REG") });
        var wrongOtp = await api.Post("api/signup/activate-account", new { IsOtp = true, OtpCode = "x", ActivationCode = bob.ActivationCode });
        var byOtp = await api.Post("api/signup/activate-account", new { IsOtp = true, OtpCode = bob.OTPCode, bob.ActivationCode });

        Assert.Equal(1, (int)byCode.Body.SelectToken("data.result"));
        Assert.Equal(0, (int)wrongOtp.Body.SelectToken("data.result"));
        Assert.Equal(3, (int)byOtp.Body.SelectToken("data.result"));
        Assert.False(api.Query(db => db.Set<UserAccount>().Single(x => x.User.Email == "ann@example.com")).AccountLocked);
        Assert.Contains("Subject: Your account has been activated.", api.Mails("ann@example.com").Last());
        Assert.NotNull(await api.SignIn("ann@example.com"));
    }

    [Fact]
    public async Task SignInIssuesABearerTokenThatIdentifiesTheUser()
    {
        using var api = new ApiHost();
        var token = await api.Member("ann@example.com");

        var me = await api.Get("api/authenticate", token);
        var anonymous = await api.Get("api/authenticate");

        Assert.Equal(api.Query(db => db.Set<User>().Single().Id), (Guid)me.Body.SelectToken("data.id"));
        Assert.Equal(401, anonymous.Status);
    }

    [Theory]
    [InlineData("eve@example.com", "Secret123!", "Unable to login to account please check your account exists or is valid.")]
    [InlineData("bob@example.com", "Secret123!", "Please check your email and follow the activation process.")]
    [InlineData("ann@example.com", "wrong", "Unable to login to account please check your account exists or is valid.")]
    [InlineData("cy@example.com", "Secret123!", "Please contact support, your account has been locked.")]
    [InlineData("di@example.com", "Secret123!", "Please reset your password.")]
    public async Task SignInRefusesWhatTheHandlerChainFindsWrong(string email, string password, string error)
    {
        using var api = new ApiHost();
        await api.Member("ann@example.com");
        await api.SignUp("bob@example.com");
        await api.Member("cy@example.com");
        await api.Member("di@example.com");
        api.Query(db =>
        {
            db.Set<UserAccount>().Single(x => x.User.Email == "cy@example.com").AccountLocked = true;
            db.Set<UserPassword>().Single(x => x.User.Email == "di@example.com").PasswordLocked = true;
            return db.SaveChanges();
        });

        var refused = await api.Post("api/authenticate", new { UserName = email, Password = password });

        Assert.False((bool)refused.Body["succeeded"]);
        Assert.Equal(error, (string)refused.Body.SelectToken("errors[0].description"));
        Assert.Equal(JTokenType.Null, refused.Body["data"].Type);
    }

    [Fact]
    public async Task ForgottenPasswordIsResetOnceByTheMailedCode()
    {
        using var api = new ApiHost();
        await api.Member("ann@example.com");

        var forgot = await api.Post("api/forgotpassword", new { Email = "ann@example.com" });
        var code = api.MailedCode("ann@example.com", "Pxw");
        var verified = await api.Post("api/resetpassword/verify-code", new { ResetCode = code });
        var unknown = await api.Post("api/resetpassword/verify-code", new { ResetCode = "Pxw-unknown" });
        var reset = await api.Post("api/resetpassword", new { ResetCode = code, Password = "NewSecret1!" });
        var again = await api.Post("api/resetpassword", new { ResetCode = code, Password = "Other1!" });

        Assert.Equal(JTokenType.Null, forgot.Body["data"].Type);
        Assert.True((bool)verified.Body["data"]);
        Assert.False((bool)unknown.Body["data"]);
        Assert.True((bool)reset.Body["succeeded"]);
        Assert.False((bool)again.Body["succeeded"]);
        Assert.Contains("Subject: Account password has been successfully reset.", api.Mails("ann@example.com").Last());
        Assert.NotNull(await api.SignIn("ann@example.com", "NewSecret1!"));
    }

    [Fact]
    public async Task AResetCodeExpiresAfterADay()
    {
        using var api = new ApiHost();
        await api.Member("ann@example.com");
        await api.Post("api/forgotpassword", new { Email = "ann@example.com" });
        api.Query(db =>
        {
            db.Set<UserResetToken>().Single().CreatedAtUTC = DateTimeOffset.UtcNow.AddHours(-25);
            return db.SaveChanges();
        });

        var verified = await api.Post("api/resetpassword/verify-code", new { ResetCode = api.MailedCode("ann@example.com", "Pxw") });

        Assert.Equal("Reset link has expired please request a new link.", (string)verified.Body.SelectToken("errors[0].description"));
    }

    [Fact]
    public async Task PasswordChangesByActivationCodeOrByTheOldPassword()
    {
        using var api = new ApiHost();
        var token = await api.Member("ann@example.com");
        var activationCode = api.MailedCode("ann@example.com", "REG");

        var byCode = await api.Post("api/changepassword", new { ResetCode = activationCode, Password = "ByCode1!" });
        var unknownCode = await api.Post("api/changepassword", new { ResetCode = "REG-unknown", Password = "ByCode1!" });
        var wrongOld = await api.Post("api/changepassword/request", new { OldPassword = "Secret123!", NewPassword = "Mine1!", ConfirmPassword = "Mine1!" }, token);
        var byOld = await api.Post("api/changepassword/request", new { OldPassword = "ByCode1!", NewPassword = "Mine1!", ConfirmPassword = "Mine1!" }, token);
        var anonymous = await api.Post("api/changepassword/request", new { OldPassword = "Mine1!", NewPassword = "Other1!" });

        Assert.True((bool)byCode.Body.SelectToken("data.result"));
        Assert.Equal(200, unknownCode.Status);
        Assert.False((bool)unknownCode.Body["succeeded"]);
        Assert.False((bool)wrongOld.Body.SelectToken("data.result"));
        Assert.True((bool)byOld.Body.SelectToken("data.result"));
        Assert.Equal(401, anonymous.Status);
        Assert.Contains("Subject: Account password successfully changed.", api.Mails("ann@example.com").Last());
        Assert.NotNull(await api.SignIn("ann@example.com", "Mine1!"));
    }

    [Fact]
    public async Task TheOwnerListsAddsReadsAndPatchesSubscribers()
    {
        using var api = new ApiHost();
        var ownerToken = await api.Member("owner@example.com");
        api.MakeOwner("owner@example.com");
        var memberToken = await api.Member("ann@example.com");

        var added = await api.Post("api/subscribers", new { FirstName = "Bob", LastName = "Ray", ClientEmail = "bob@example.com" }, ownerToken);
        var list = await api.Get("api/subscribers", ownerToken);
        var filtered = await api.Get("api/subscribers?filter=bob@", ownerToken);
        var bobId = (string)list.Body.SelectToken("data.items[?(@.clientEmail == 'bob@example.com')].id");
        var patched = await api.Send(HttpMethod.Patch, $"api/subscribers/{bobId}", new { FirstName = "Robert", LastName = "Ray", AccountActivated = true, AccountLocked = false, PasswordLocked = true }, ownerToken);
        var bob = await api.Get($"api/subscribers/{bobId}", ownerToken);
        var notOwner = await api.Get("api/subscribers", memberToken);

        Assert.True((bool)added.Body.SelectToken("data.result"));
        Assert.Contains("Subject: Welcome. Your account activation link.", Assert.Single(api.Mails("bob@example.com")));
        Assert.Equal(3, (int)list.Body.SelectToken("data.count"));
        Assert.Equal("bob@example.com", (string)Assert.Single(filtered.Body.SelectToken("data.items"))["clientEmail"]);
        Assert.True((bool)patched.Body["data"]);
        Assert.Equal("Robert", (string)bob.Body.SelectToken("data.firstName"));
        Assert.True((bool)bob.Body.SelectToken("data.accountActivated"));
        Assert.False((bool)bob.Body.SelectToken("data.accountLocked"));
        Assert.Equal(403, notOwner.Status);
    }

    [Fact]
    public async Task BasicModeHidesTheOrganisationAndTieredRoutes()
    {
        using var api = new ApiHost();
        var token = await api.Member("ann@example.com");

        Assert.Equal(404, (await api.Get("api/organisation-user", token)).Status);
        Assert.Equal(404, (await api.Get("api/clients", token)).Status);
    }
}
