using System.Net;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.DependencyInjection;

namespace TelvaNor.Api.Tests;

/// <summary>
/// Staff in the admin panel: a cookie client signed in through the login form, and forms posted
/// with the antiforgery token of the page that shows them.
/// </summary>
public static class AdminPanel
{
    public const string AdminPassword = "<ADMIN_PASSWORD>";

    public static async Task<HttpClient> StaffSignIn(this AppFixture app, string userName = "_admin_ad", string password = AdminPassword)
    {
        var client = app.Http();
        var answer = await client.Submit("/AdminCP/Account/Login", new() { ["userName"] = userName, ["password"] = password });
        Assert.Equal("/AdminCP", answer.Headers.Location?.OriginalString);
        return client;
    }

    /// <summary>
    /// Opens the form page and posts the fields it offers, and files given as "Field=name.ext", to
    /// the action of its form (of its first form unless named).
    /// </summary>
    public static async Task<HttpResponseMessage> Submit(this HttpClient client, string page, Dictionary<string, string> fields, string action = null, params string[] files)
    {
        var html = await client.GetStringAsync(page);
        Assert.All(fields.Keys.Concat(files.Select(f => f.Split('=')[0])), name => Assert.Contains($"name=\"{name}\"", html));
        var actions = Regex.Matches(html, "<form [^>]*action=\"([^\"]+)\"").Select(m => WebUtility.HtmlDecode(m.Groups[1].Value)).ToList();
        Assert.Contains(action ??= actions.First(), actions);
        var form = new MultipartFormDataContent { { new StringContent(Regex.Match(html, "name=\"__RequestVerificationToken\" type=\"hidden\" value=\"([^\"]+)\"").Groups[1].Value), "__RequestVerificationToken" } };
        foreach (var (name, value) in fields)
            form.Add(new StringContent(value), name);
        foreach (var file in files)
            form.Add(new ByteArrayContent("content"u8.ToArray()), file.Split('=')[0], file.Split('=')[1]);
        return await client.PostAsync(action, form);
    }

    /// <summary>
    /// A page's HTML with the character references that Razor writes for Persian text decoded.
    /// </summary>
    public static async Task<string> Page(this HttpClient client, string url) => WebUtility.HtmlDecode(await client.GetStringAsync(url));

    public static string Media(this AppFixture app, string folder, string file) =>
        Path.Combine(app.Services.GetRequiredService<IWebHostEnvironment>().WebRootPath, "Media", folder, file);
}
