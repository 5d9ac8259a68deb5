/*
 * Checks that a fresh start of the app, reached through the shared fixture's services, seeds the
 * admin account with its password and Admin role, exactly the roles Admin and Employee, six
 * categories and a single settings row.
 */
using Microsoft.AspNetCore.Identity;
using Microsoft.Extensions.DependencyInjection;
using TelvaNor.Api.Data;
using TelvaNor.Common.Entities.User;

namespace TelvaNor.Api.Tests;

[Collection("app")]
public class StartTests(AppFixture app)
{
    [Fact]
    public async Task FreshStartCreatesTheDatabaseWithItsSeed()
    {
        using var scope = app.Services.CreateScope();
        var users = scope.ServiceProvider.GetRequiredService<UserManager<UserApp>>();
        var admin = await users.FindByNameAsync("_admin_ad");
        Assert.True(await users.CheckPasswordAsync(admin, "<ADMIN_PASSWORD>"));
        Assert.True(await users.IsInRoleAsync(admin, "Admin"));

        var db = scope.ServiceProvider.GetRequiredService<DataBaseContext>();
        // The names are sorted before the comparison, so the order in which the roles were stored
        // does not matter.
        Assert.Equal(["Admin", "Employee"], db.Roles.Select(r => r.Name).OrderBy(n => n));
        Assert.Equal(6, db.NerwCategories.Count());
        Assert.Single(db.Settings);
    }
}
