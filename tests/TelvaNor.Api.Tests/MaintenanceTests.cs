/*
 * Calls the app's maintenance endpoints as a signed-in staff client and checks their plain-text
 * answers. It also checks the users, roles, passwords, orders and UserInVideos rows the endpoints
 * leave in the database. The constructor makes sure the educations with ids 1, 2, 3 and 5 exist.
 * The first test relies on its calls running in the written order, because later checks look at
 * users that earlier endpoints created.
 */
using System.Net;
using System.Net.Http.Json;
using Microsoft.AspNetCore.Identity;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using TelvaNor.Common.Entities.LearnCategories;
using TelvaNor.Common.Entities.Orders;
using TelvaNor.Common.Entities.User;

namespace TelvaNor.Api.Tests;

[Collection("app")]
public class MaintenanceTests
{
    /// <summary>
    /// The staff client is null until the first Get call signs in, and is reused after that.
    /// </summary>
    readonly AppFixture app;
    HttpClient admin;

    /// <summary>
    /// The endpoints put users into the educations with these fixed ids.
    /// </summary>
    public MaintenanceTests(AppFixture app)
    {
        this.app = app;
        app.Db(db =>
        {
            // Only ids that are missing get added, because the shared database keeps rows from
            // earlier test instances and inserting an existing key again would fail.
            foreach (var id in new[] { 1, 2, 3, 5 }.Where(id => db.LearnCategories.Find(id) == null))
                db.Add(new LearnCategory { Id = id, Title = "education " + id });
            return 0;
        });
    }

    /// <summary>
    /// With ??= the sign-in happens at most once per test instance. The body is read whatever the
    /// status code is, unlike AppFixture.Json, which asserts success.
    /// </summary>
    async Task<string> Get(string url) => await (await (admin ??= await app.StaffSignIn()).GetAsync(url)).Content.ReadAsStringAsync();

    /// <summary>
    /// This configured password is the one the checks below expect on users that the endpoints
    /// create or reset.
    /// </summary>
    string Password => app.Services.GetRequiredService<IConfiguration>()["Maintenance:Password"];

    int[] Educations(string userName) => app.Db(db =>
    {
        var id = db.Users.Single(u => u.UserName == userName).Id;
        // Distinct and OrderBy make the result comparable with a fixed array even if an endpoint
        // adds the same education twice.
        return db.UserInVideos.Where(u => u.UserId == id).Select(u => u.LearnCategoryId).Distinct().OrderBy(e => e).ToArray();
    });

    [Fact]
    public async Task EndpointsPutUsersIntoEducations()
    {
        Assert.Equal("added user in prj", await Get("/saa"));
        // The user created by the previous call can log in with the configured password.
        var login = await AppFixture.Json(await app.Http().PostAsJsonAsync("/api/Account/Login", new { phoneNumber = "09120000001", password = Password }));
        Assert.True(login.GetProperty("isSuccess").GetBoolean());
        Assert.Equal([3, 5], Educations("09120000001"));
        Assert.Equal("added user in prj ", await Get("/dsa"));
        Assert.Equal([5], Educations("09120000004"));
        Assert.StartsWith("moghadamati is :", await Get("/rep"));
        Assert.EndsWith("aded to video order", await Get("/aa"));
        // The answer of /seed is not checked. Its effect is that user 09120000004 gains educations
        // 1 and 2.
        await Get("/seed");
        Assert.Equal([1, 2, 5], Educations("09120000004"));
        Assert.StartsWith("send sms to users ", await Get("/qwe"));
        Assert.Contains(await app.Received("sms"), s => s.GetProperty("recipient").GetString() == "09120000004" && s.GetProperty("pattern").GetString() == "WELCOME_PATTERN_CODE");
    }

    [Fact]
    public async Task EndpointsResetRemoveAndPromoteUsers()
    {
        await app.NewUser(new UserApp { UserName = "second", Email = "second.user@mail.example" }, "Other99");
        await app.NewUser(new UserApp { UserName = "09120000003", PhoneNumber = "09120000003" });
        await app.NewUser(new UserApp { UserName = "EmployeeTest@example.com", Email = "EmployeeTest@example.com" });
        await app.NewUser(new UserApp { UserName = "EmployeeTest2@example.com", Email = "EmployeeTest2@example.com" });
        // UserAppId x matches no user. The row only has to exist so that the order reset can be
        // seen removing it.
        app.Db(db => db.Add(new UserOrder { UserAppId = "x", Package = new() }));
        // Without the staff sign-in these endpoints redirect to the admin login page. The order
        // added above must survive these calls, which shows that the later removal comes from the
        // signed-in call.
        foreach (var url in new[] { "/rssOrders", "/ssw", "/ssd", "/rss" })
            Assert.StartsWith("/AdminCP/Account/Login", (await app.Http().GetAsync(url)).Headers.Location.AbsolutePath);
        Assert.True(app.Db(db => db.UserOrders.Any()));

        Assert.Equal("added user in prj", await Get("/ess"));
        Assert.Equal("added", await Get("/rss"));
        Assert.Equal("remove user", await Get("/ssaw"));
        Assert.Equal("data set", await Get("/ssw"));
        Assert.StartsWith("data reset orders ", await Get("/rssOrders"));
        Assert.Equal("updated data in git", await Get("/updated"));
        // By this point admin was set by the earlier Get calls.
        Assert.Equal(HttpStatusCode.NoContent, (await admin.GetAsync("/ssd")).StatusCode);

        using var scope = app.Services.CreateScope();
        var users = scope.ServiceProvider.GetRequiredService<UserManager<UserApp>>();
        Assert.True(await users.CheckPasswordAsync(await users.FindByEmailAsync("first.user@mail.example"), Password));
        // The second user was created with another password, so passing this check means its
        // password was reset.
        Assert.True(await users.CheckPasswordAsync(await users.FindByEmailAsync("second.user@mail.example"), Password));
        // The phone-number user created above must be gone after the removal endpoint.
        Assert.Null(await users.FindByNameAsync("09120000003"));
        Assert.True(await users.IsInRoleAsync(await users.FindByEmailAsync("EmployeeTest@example.com"), "Employee"));
        Assert.False(app.Db(db => db.UserOrders.Any()));
    }
}
