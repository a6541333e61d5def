using System.Net.Http.Headers;
using System.Text;
using System.Text.RegularExpressions;
using DataContext.EF.Library;
using LANBERO.Subscriber.API;
using LANBERO.Subscriber.Organisations.SQL.Entities;
using LANBERO.Subscriptions.Plans.SQL.Entities;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

// The API and UI starts set process-wide session state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The API program as its start joins it, on a fresh SQLite file, with mail in a fresh outbox.
/// </summary>
public sealed class ApiHost : IDisposable
{
    private readonly string folder = Path.Combine(Path.GetTempPath(), $"api-{Guid.NewGuid():N}");
    private readonly WebApplicationFactory<AddAuthorizeFilterApiConvention> factory;

    public ApiHost(string mode = "Basic", string ownerId = "")
    {
        Directory.CreateDirectory(folder);
        factory = new WebApplicationFactory<AddAuthorizeFilterApiConvention>().WithWebHostBuilder(builder =>
        {
            builder.UseSetting("SubscriberAPIType", mode);
            builder.UseSetting("ConnectionStrings:Subscriber", $"Data Source={Path.Combine(folder, "subscriber.db")}");
            builder.UseSetting("SendGridConfig:OutboxFolder", Path.Combine(folder, "outbox"));
            builder.UseSetting("SiteSettings:OwnerId", ownerId);
        });
        Client = factory.CreateClient();
    }

    public HttpClient Client { get; }

    public IServiceProvider Services => factory.Services;

    public async Task<(int Status, JObject Body)> Send(HttpMethod method, string path, object body = null, string token = null)
    {
        var request = new HttpRequestMessage(method, path);
        if (body != null)
        {
            request.Content = new StringContent(body as string ?? JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
        }
        if (token != null)
        {
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
        }

        var response = await Client.SendAsync(request);
        var text = await response.Content.ReadAsStringAsync();
        return ((int)response.StatusCode, text.StartsWith("{") ? JObject.Parse(text) : null);
    }

    public Task<(int Status, JObject Body)> Post(string path, object body, string token = null) => Send(HttpMethod.Post, path, body, token);

    public Task<(int Status, JObject Body)> Get(string path, string token = null) => Send(HttpMethod.Get, path, null, token);

    /// <summary>The mails sent to an address, oldest first.</summary>
    public string[] Mails(string email)
    {
        var outbox = Path.Combine(folder, "outbox");
        return Directory.Exists(outbox)
            ? Directory.GetFiles(outbox).Order().Select(File.ReadAllText).Where(x => x.StartsWith($"To: {email}")).ToArray()
            : new string[0];
    }

    /// <summary>The last code of the given prefix mailed to an address.</summary>
    public string MailedCode(string email, string prefix) =>
        Mails(email).Select(x => Regex.Match(x, $"<strong>({prefix}[A-Za-z0-9]+)</strong>")).Last(x => x.Success).Groups[1].Value;

    public async Task<JObject> SignUp(string email, object extra = null)
    {
        var body = JObject.FromObject(new
        {
            User = new { FirstName = "Ann", LastName = "Lee", Email = email },
            Password = new { Password = "Secret123!", PasswordLocked = false }
        });
        if (extra != null)
        {
            body.Merge(JObject.FromObject(extra));
        }

        return (await Post("api/signup", body.ToString())).Body;
    }

    public async Task<string> SignIn(string email, string password = "Secret123!") =>
        (string)(await Post("api/authenticate", new { UserName = email, Password = password })).Body.SelectToken("data.token");

    /// <summary>Signs up, activates by the mailed code and signs in; returns the token.</summary>
    public async Task<string> Member(string email, object extra = null)
    {
        await SignUp(email, extra);
        await Post("api/signup/activate-account", new { ActivationCode = MailedCode(email, "REG") });
        return await SignIn(email);
    }

    /// <summary>Activates an account made for someone by its mailed code, sets its password by that code and signs in.</summary>
    public async Task<string> Join(string email)
    {
        var code = MailedCode(email, "REG");
        await Post("api/signup/activate-account", new { ActivationCode = code });
        await Post("api/changepassword", new { ResetCode = code, Password = "Secret123!", ConfirmPassword = "Secret123!" });
        return await SignIn(email);
    }

    /// <summary>A plan with the given limits, contracted by the organisation of the user with this email.</summary>
    public void Contract(string email, ContractStatus status, params (string Resource, int Limit)[] limits)
    {
        Query(db =>
        {
            var plan = new Plan { Name = "Team" };
            foreach (var (resource, limit) in limits)
            {
                plan.Features.Add(new PlanFeature { Resource = resource, Limit = limit });
            }
            db.Add(new OrganisationContract
            {
                OrganisationId = db.Set<OrganisationUser>().Single(x => x.Email == email).OrganisationId,
                Plan = plan,
                ContractStatusId = status,
                StartDate = DateTimeOffset.UtcNow,
                NextRenewDate = DateTimeOffset.UtcNow.AddMonths(1)
            });
            return db.SaveChanges();
        });
    }

    /// <summary>Names the user with this email as the site's owner in the running program's settings.</summary>
    public void MakeOwner(string email)
    {
        Services.GetRequiredService<Microsoft.Extensions.Configuration.IConfiguration>()["SiteSettings:OwnerId"] =
            Query(db => db.Set<LANBERO.Subscriber.Individual.SQL.Entities.User>().Single(x => x.Email == email).Id).ToString();
    }

    public T Query<T>(Func<EntityDatabaseContext, T> query)
    {
        using var scope = Services.CreateScope();
        return query(scope.ServiceProvider.GetRequiredService<EntityDatabaseContext>());
    }

    public void Dispose()
    {
        factory.Dispose();
    }
}
