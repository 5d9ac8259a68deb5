/*
 * Checks the server-rendered pages. The home page shows its empty message while no home data
 * exists, then renders stored titles, questions and images, with file names placed under
 * /Media/AcademyImage/. A failing API request returns the HTML error page.
 */
using System.Net;
using System.Net.Http.Json;
using TelvaNor.Common.Entities.HomeWeb;
using TelvaNor.Common.Entities.User;

namespace TelvaNor.Api.Tests;

[Collection("app")]
public class WebTests(AppFixture app)
{
    [Fact]
    public async Task HomePageShowsTheStoredContentOnceThereIsSome()
    {
        // The empty message is checked only when no HomeData rows exist, because other tests using
        // the same database may already have stored some.
        if (!app.Db(db => db.HomeData.Any()))
            Assert.Equal("homedata is empty...", await app.Http().GetStringAsync("/"));

        app.Db(db =>
        {
            // Existing rows are removed first, so the page renders exactly the content added here.
            db.RemoveRange(db.HomeData);
            db.AddRange(new HomeData { Title = "آکادمی", TitleSec3 = "بخش سوم", Sec3Image1 = "s3.jpg", VideoSrc = "intro.mp4" },
                new CommonQuestion { Title = "چطور ثبت نام کنم؟" }, new SliderImageWeb { Image = "slide.jpg" });
            return 0;
        });
        var page = await app.Page("/");
        Assert.Contains("<h1>آکادمی</h1>", page);
        Assert.Contains("بخش سوم", page);
        Assert.Contains("/Media/AcademyImage/s3.jpg", page);
        Assert.Contains("/Media/AcademyImage/intro.mp4", page);
        Assert.Contains("چطور ثبت نام کنم؟", page);
        Assert.Contains("/Media/AcademyImage/slide.jpg", page);
    }

    [Fact]
    public async Task ErrorPageIsShownWhenARequestFails()
    {
        var user = await app.NewUser(new UserApp { UserName = "two-devices" });
        // The first token is linked to the new user.
        await app.Http().PostAsJsonAsync("/api/User/AddNotificationToken", new { pushToken = "ExponentPushToken[a]", userAppId = user.Id });
        // A user has one token: a second one breaks the one-to-one and the request fails.
        var failed = await app.Http().PostAsJsonAsync("/api/User/AddNotificationToken", new { pushToken = "ExponentPushToken[b]", userAppId = user.Id });
        Assert.Equal(HttpStatusCode.InternalServerError, failed.StatusCode);
        // The error page is HTML and may encode non-ASCII text as character references, so it is
        // decoded before the search.
        Assert.Contains("خطایی رخ داد", WebUtility.HtmlDecode(await failed.Content.ReadAsStringAsync()));
    }
}
