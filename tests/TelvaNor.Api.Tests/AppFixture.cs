using System.Net;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text.Json;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Http;
using TelvaNor.Api.Data;
using TelvaNor.Common.Entities.User;

namespace TelvaNor.Api.Tests;

/// <summary>
/// The real program on its own SQLite file, shared by every test; tests keep their data apart. It
/// runs under stubs/run, so its outside services are the stand-ins on this machine.
/// </summary>
public class AppFixture : WebApplicationFactory<Program>
{
    public readonly string Dir = Directory.CreateTempSubdirectory("telvanor-").FullName;

    protected override void ConfigureWebHost(IWebHostBuilder builder)
    {
        builder.UseEnvironment("Production");
        builder.UseSetting("ConnectionStrings:DefaultConnection", $"Data Source={Path.Combine(Dir, "test.db")}");
        builder.ConfigureServices(services => services.ConfigureAll<HttpClientFactoryOptions>(options =>
            options.HttpMessageHandlerBuilderActions.Add(handlers => handlers.AdditionalHandlers.Add(new PaidNextPay()))));
    }

    /// <summary>
    /// What the stand-in of the SMS gateway ("sms") or of Expo ("push") received.
    /// </summary>
    public async Task<JsonElement[]> Received(string what) =>
        await new HttpClient().GetFromJsonAsync<JsonElement[]>(Services.GetRequiredService<IConfiguration>()["Gateways:IpPanel"] + "/" + what);

    public async Task<string> SmsCode(string phone) =>
        (await Received("sms")).Last(s => s.GetProperty("recipient").GetString() == phone).GetProperty("variables").GetProperty("verifyCode").GetString();

    /// <summary>
    /// The last mail the mail stand-in kept for this address.
    /// </summary>
    public static string Mail(string to) => Directory.GetFiles(Environment.GetEnvironmentVariable("STUB_MAIL_DIR"))
        .Order().Select(File.ReadAllText).Last(m => m.StartsWith($"To: {to}\n"));

    public static string MailCode(string to) => Regex.Match(Mail(to), @"\d{6}").Value;

    public HttpClient Http() => CreateClient(new WebApplicationFactoryClientOptions { AllowAutoRedirect = false });

    public HttpClient As(string token)
    {
        var client = Http();
        client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
        return client;
    }

    public T Db<T>(Func<DataBaseContext, T> use)
    {
        using var scope = Services.CreateScope();
        var db = scope.ServiceProvider.GetRequiredService<DataBaseContext>();
        var result = use(db);
        db.SaveChanges();
        return result;
    }

    public async Task<UserApp> NewUser(UserApp user, string password = "Pass123")
    {
        using var scope = Services.CreateScope();
        var users = scope.ServiceProvider.GetRequiredService<UserManager<UserApp>>();
        Assert.True((await users.CreateAsync(user, password)).Succeeded);
        return user;
    }

    /// <summary>
    /// Makes a confirmed phone account and signs it in through the login endpoint.
    /// </summary>
    public async Task<string> SignIn(string phone, string password = "Pass123")
    {
        await NewUser(new UserApp { UserName = phone, PhoneNumber = phone, PhoneNumberConfirmed = true, Name = "n", Family = "f" }, password);
        var answer = await Json(await Http().PostAsJsonAsync("/api/Account/Login", new { phoneNumber = phone, password }));
        return answer.GetProperty("data").GetString();
    }

    public Task<string> Page(string url) => Http().Page(url);

    public static async Task<JsonElement> Json(HttpResponseMessage response)
    {
        Assert.True(response.IsSuccessStatusCode, $"{(int)response.StatusCode} {await response.Content.ReadAsStringAsync()}");
        return await response.Content.ReadFromJsonAsync<JsonElement>();
    }
}

/// <summary>
/// Answers "paid" to the NextPay verify of a trans_id that a test put in Paid; every other call goes
/// on to the stand-in, which never answers paid.
/// </summary>
public class PaidNextPay : DelegatingHandler
{
    public static readonly HashSet<string> Paid = [];

    protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
    {
        if (request.RequestUri.AbsolutePath == "/nx/gateway/verify"
            && Paid.Contains(JsonDocument.Parse(await request.Content.ReadAsStringAsync(cancellationToken)).RootElement.GetProperty("trans_id").GetString()))
            return new HttpResponseMessage(HttpStatusCode.OK) { Content = JsonContent.Create(new { code = 0 }) };
        return await base.SendAsync(request, cancellationToken);
    }
}

[CollectionDefinition("app")]
public class AppCollection : ICollectionFixture<AppFixture>
{
}
