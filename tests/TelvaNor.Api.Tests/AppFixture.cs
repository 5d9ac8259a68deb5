using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text.Json;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.DependencyInjection;
using TelvaNor.Api.Data;
using TelvaNor.Common.Entities.User;

namespace TelvaNor.Api.Tests;

/// <summary>
/// The real program on its own SQLite file, shared by every test; tests keep their data apart.
/// </summary>
public class AppFixture : WebApplicationFactory<Program>
{
    public readonly string Dir = Directory.CreateTempSubdirectory("telvanor-").FullName;

    protected override void ConfigureWebHost(IWebHostBuilder builder)
    {
        builder.UseEnvironment("Production");
        builder.UseSetting("ConnectionStrings:DefaultConnection", $"Data Source={Path.Combine(Dir, "test.db")}");
    }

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

    public static async Task<JsonElement> Json(HttpResponseMessage response)
    {
        Assert.True(response.IsSuccessStatusCode, $"{(int)response.StatusCode} {await response.Content.ReadAsStringAsync()}");
        return await response.Content.ReadFromJsonAsync<JsonElement>();
    }
}

[CollectionDefinition("app")]
public class AppCollection : ICollectionFixture<AppFixture>
{
}
