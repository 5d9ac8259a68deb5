/*
 * Checks the catalog APIs against educations that each test adds straight to the shared database.
 * The Categories endpoints list educations and their videos without video sources. The Education
 * endpoints give a video's file only to a user who has a UserInVideos row for that education.
 * Tests find their own rows by id or title, so rows left by other tests in the same database do
 * not affect them.
 */
using System.Net.Http.Json;
using System.Text.Json;
using TelvaNor.Common.Entities.LearnCategories;
using TelvaNor.Common.Entities.User;
using TelvaNor.Common.Entities.Videos;

namespace TelvaNor.Api.Tests;

[Collection("app")]
public class CatalogTests(AppFixture app)
{
    /// <summary>
    /// Adds an open education priced 1500 with one Video per given name, whose video and cover
    /// files are that name plus .mp4 and .jpg. SaveChanges is called here so that Id is generated
    /// before it is read, because Db saves only after this delegate returns.
    /// </summary>
    int NewEducation(string title, params string[] videos) => app.Db(db =>
    {
        var education = new LearnCategory { Title = title, Price = 1500, Status = "open", Videos = videos.Select(v => new Video { Name = v, VideoSrc = v + ".mp4", CoverSrc = v + ".jpg" }).ToList() };
        db.Add(education);
        db.SaveChanges();
        return education.Id;
    });

    [Fact]
    public async Task CategoriesListEducationsAndTheVideosOfOne()
    {
        var id = NewEducation("catalog", "c1", "c2");
        // A second education lets the test see that GetAllVideos filters by categoryId instead of
        // returning every video.
        NewEducation("other", "o1");

        var all = await AppFixture.Json(await app.Http().PostAsync("/api/Categories/GetAllCategories", null));
        Assert.Contains(all.EnumerateArray(), c => c.GetProperty("title").GetString() == "catalog");
        var videos = await AppFixture.Json(await app.Http().PostAsync($"/api/Categories/GetAllVideos?categoryId={id}", null));
        // Names are sorted before the comparison, so the check does not depend on the order the
        // endpoint returns.
        Assert.Equal(["c1", "c2"], videos.EnumerateArray().Select(v => v.GetProperty("name").GetString()).Order());
        // The public listing must give videoSrc as JSON null for every video.
        Assert.All(videos.EnumerateArray(), v => Assert.Equal(JsonValueKind.Null, v.GetProperty("videoSrc").ValueKind));
    }

    [Fact]
    public async Task EducationShowsVideoDetailOnlyToItsBuyer()
    {
        var id = NewEducation("education", "e1");
        var categories = await AppFixture.Json(await app.Http().GetAsync("/api/Education/GetCategories"));
        Assert.Equal(1, categories.GetProperty("data").EnumerateArray().Single(c => c.GetProperty("id").GetInt32() == id).GetProperty("videosCount").GetInt32());
        var videos = await AppFixture.Json(await app.Http().GetAsync("/api/Education/GetAllVideos"));
        var video = videos.GetProperty("data").EnumerateArray().Single(v => v.GetProperty("categoryId").GetInt32() == id);
        // Before sign-in the cover comes back as a full URL under Media/coverImages, while the
        // video field is null.
        Assert.EndsWith("/Media/coverImages/e1.jpg", video.GetProperty("coverImageSrc").GetString());
        Assert.Equal(JsonValueKind.Null, video.GetProperty("video").ValueKind);

        var client = app.As(await app.SignIn("09300000001"));
        var request = new { educationId = id, videoId = video.GetProperty("id").GetInt32() };
        // The request gets a success status code, which is all Json asserts, but isSuccess is
        // false because the user has no UserInVideos row for this education yet.
        var refused = await AppFixture.Json(await client.PostAsJsonAsync("/api/Education/GetDetailVideo", request));
        Assert.False(refused.GetProperty("isSuccess").GetBoolean());

        // Adds the same row the endpoint checks, so the identical request now succeeds.
        app.Db(db => db.Add(new UserInVideos { LearnCategoryId = id, UserId = db.Users.Single(u => u.UserName == "09300000001").Id }));
        var detail = await AppFixture.Json(await client.PostAsJsonAsync("/api/Education/GetDetailVideo", request));
        Assert.EndsWith("/Media/videos/e1.mp4", detail.GetProperty("data").GetProperty("videoSrc").GetString());
        var mine = await AppFixture.Json(await client.GetAsync("/api/Education/GetAllVideos"));
        // For the buyer, GetAllVideos gives the bare file name, while GetDetailVideo gives a full
        // URL under Media/videos.
        Assert.Equal("e1.mp4", mine.GetProperty("data").EnumerateArray().Single(v => v.GetProperty("categoryId").GetInt32() == id).GetProperty("video").GetString());

        var notBought = NewEducation("not bought", "n1");
        var otherVideo = app.Db(db => db.Videos.Single(v => v.LearnCategoryId == notBought).Id);
        // Pairs an education the user owns with a video of another education, so the request must
        // fail even though the named education is owned.
        var other = await AppFixture.Json(await client.PostAsJsonAsync("/api/Education/GetDetailVideo", new { educationId = id, videoId = otherVideo }));
        Assert.False(other.GetProperty("isSuccess").GetBoolean());
    }
}
