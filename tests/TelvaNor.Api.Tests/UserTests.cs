/*
 * Drives the User and Account endpoints over HTTP through the shared fixture and checks what they
 * stored by reading the database through app.Db. Most tests sign in with their own phone number,
 * so their users, orders and reports do not mix with those of other tests using the same database.
 * app.As gives a client for the signed-in user, and app.Http gives one with no sign-in.
 */
using System.Net;
using System.Net.Http.Json;
using TelvaNor.Common.Entities.LearnCategories;
using TelvaNor.Common.Entities.Orders;
using TelvaNor.Common.Entities.Packages;
using TelvaNor.Common.Entities.User;

namespace TelvaNor.Api.Tests;

[Collection("app")]
public class UserTests(AppFixture app)
{
    /// <summary>
    /// Single throws unless exactly one user has this name; the tests pass the phone number they
    /// signed in with, so the signed-in user's UserName is that number.
    /// </summary>
    string UserId(string userName) => app.Db(db => db.Users.Single(u => u.UserName == userName).Id);

    [Fact]
    public async Task UpdateProfileChangesThePasswordAndRefusesAnotherUsersEmail()
    {
        // A second user owns this email, so the profile update below has an address to clash with.
        await app.NewUser(new UserApp { UserName = "taken@mail.example", Email = "taken@mail.example" });
        var client = app.As(await app.SignIn("09300000201"));

        // The email differs from the taken one only in letter case, so a failed update shows the
        // check ignores case.
        var taken = await AppFixture.Json(await client.PostAsJsonAsync("/api/User/UpdateProfile", new { name = "a", family = "b", email = "Taken@Mail.example", phoneNumber = "09300000201" }));
        Assert.False(taken.GetProperty("isSuccess").GetBoolean());

        // password holds the current password and confirmPassword the new one, as the login with
        // New1234 below shows.
        var profile = new { name = "a", family = "b", email = "mine@mail.example", phoneNumber = "09300000201", password = "Pass123", confirmPassword = "New1234" };
        Assert.True((await AppFixture.Json(await client.PostAsJsonAsync("/api/User/UpdateProfile", profile))).GetProperty("isSuccess").GetBoolean());
        // Logging in anonymously with the new password confirms the change was stored, not just
        // reported as a success.
        var login = await AppFixture.Json(await app.Http().PostAsJsonAsync("/api/Account/Login", new { phoneNumber = "09300000201", password = "New1234" }));
        Assert.True(login.GetProperty("isSuccess").GetBoolean());
    }

    [Fact]
    public async Task CurrentUserCountsDaysLeftAndClearsAnExpiredActivation()
    {
        var client = app.As(await app.SignIn("09300000202"));
        var id = UserId("09300000202");
        app.Db(db =>
        {
            var user = db.Users.Find(id);
            // The activation ended yesterday while IsActive is still true, so GetCurrentUser has
            // to clear both fields, as the final asserts check.
            user.ExpireActivationTime = DateTime.Now.AddDays(-1);
            user.IsActive = true;
            // The extra hour keeps the whole days left at 10 despite the time that passes before
            // the request. The expected 10 matches this IsFinally order, not the 90-day order
            // below.
            db.Add(new UserOrder { UserAppId = id, Package = new Package { DayCount = 10 }, FinishDate = DateTime.Now.AddDays(10).AddHours(1), IsFinally = true });
            db.Add(new UserOrder { UserAppId = id, Package = new Package { DayCount = 90 }, FinishDate = DateTime.Now.AddDays(90).AddHours(1) });
            return 0;
        });

        var current = await AppFixture.Json(await client.PostAsync("/api/User/GetCurrentUser", null));
        Assert.Equal(10, current.GetProperty("data").GetProperty("dayCount").GetInt32());
        // The user is read again through app.Db to see what the request stored.
        var stored = app.Db(db => db.Users.Find(id));
        Assert.Null(stored.ExpireActivationTime);
        Assert.False(stored.IsActive);
    }

    [Fact]
    public async Task ListsEducationsPackagesAndTheSetting()
    {
        var client = app.As(await app.SignIn("09300000203"));
        var id = UserId("09300000203");
        var education = app.Db(db =>
        {
            // The category is created through the navigation property, so its key exists only
            // after SaveChanges, which runs before LearnCategoryId is read.
            var bought = new UserInVideos { UserId = id, LearnCategory = new LearnCategory { Title = "bought", Price = 1500 } };
            db.AddRange(bought, new Package { Price = 777, DayCount = 30 });
            db.SaveChanges();
            return bought.LearnCategoryId;
        });

        var ordered = (await AppFixture.Json(await client.GetAsync("/api/User/GetOrderedEducations"))).EnumerateArray().Single();
        Assert.Equal("bought", ordered.GetProperty("name").GetString());
        // The price of 1500 comes back as the string "1,500", with a thousands separator.
        Assert.Equal("1,500", ordered.GetProperty("price").GetString());
        Assert.Equal(education, (await AppFixture.Json(await client.GetAsync("/api/User/GetBoughtEducations"))).EnumerateArray().Single().GetInt32());
        // GetAllPackage and GetSetting are called with no sign-in.
        Assert.Contains((await AppFixture.Json(await app.Http().GetAsync("/api/User/GetAllPackage"))).EnumerateArray(), p => p.GetProperty("price").GetInt64() == 777);
        // An id of 1 matches the single settings row checked in StartTests.
        Assert.Equal(1, (await AppFixture.Json(await app.Http().GetAsync("/api/User/GetSetting"))).GetProperty("id").GetInt32());
    }

    [Fact]
    public async Task NotificationTokenIsStoredOnce()
    {
        var token = new { pushToken = "ExponentPushToken[once]" };
        // Posting the same token twice shows that the second call finds it and does not store it
        // again.
        Assert.Equal("token added to db", await (await app.Http().PostAsJsonAsync("/api/User/AddNotificationToken", token)).Content.ReadAsStringAsync());
        Assert.Equal("token already has in db", await (await app.Http().PostAsJsonAsync("/api/User/AddNotificationToken", token)).Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task SendReportStoresTheTextAndRefusesAnEmptyReport()
    {
        var client = app.As(await app.SignIn("09300000204"));
        Assert.True((await AppFixture.Json(await client.PostAsJsonAsync("/api/User/SendReport", new { description = "the chart froze" }))).GetProperty("isSuccess").GetBoolean());
        Assert.Equal(UserId("09300000204"), app.Db(db => db.BugReports.Single(b => b.Description == "the chart froze").UserAppId));
        // A body with no description gets a 400 status, not a JSON reply with isSuccess set to
        // false.
        Assert.Equal(HttpStatusCode.BadRequest, (await client.PostAsJsonAsync("/api/User/SendReport", new { })).StatusCode);
    }
}
