/*
 * Seeds the shared database with home images, categories, notifications, TV videos, podcasts and
 * news, then reads them back through the public API. Most checks use Contains, so rows added by
 * other tests do not matter. Each stored file name is expected back as a URL ending in its Media
 * folder.
 */
using TelvaNor.Common.Entities.Applications;
using Notification = TelvaNor.Common.Entities.Notifications.Notification;

namespace TelvaNor.Api.Tests;

[Collection("app")]
public class PublicApiTests(AppFixture app)
{
    /// <summary>
    /// Collects one property from each element of a JSON array returned by a GET, and each of those
    /// properties must be a JSON string.
    /// </summary>
    async Task<List<string>> Values(string url, string property)
    {
        var list = await AppFixture.Json(await app.Http().GetAsync(url));
        return list.EnumerateArray().Select(e => e.GetProperty(property).GetString()).ToList();
    }

    [Fact]
    public async Task HomeGivesBannersAndBothSliders()
    {
        app.Db(db =>
        {
            // Adds one row of each image kind, and each must appear in its own part of the Home
            // answer.
            db.AddRange(new HomeSliderImage { Image = "home.jpg", NavigateTo = "News" }, new TvSliderImage { Image = "tv.jpg" }, new HomeAppImage { BannerImageTop = "top.jpg" });
            return 0;
        });
        var home = await AppFixture.Json(await app.Http().GetAsync("/api/PublicApi/Home"));
        Assert.Contains(home.GetProperty("sliderImages").EnumerateArray(), s => s.GetProperty("image").GetString().EndsWith("/Media/Slider/home.jpg"));
        Assert.Contains(home.GetProperty("tvSlider").EnumerateArray(), s => s.GetProperty("image").GetString().EndsWith("/Media/Slider/tv.jpg"));
        Assert.EndsWith("/Media/AppBanner/top.jpg", home.GetProperty("appImage").GetProperty("bannerImageTop").GetString());
    }

    [Fact]
    public async Task ListsCategoriesNotificationsVideosAndPodcasts()
    {
        app.Db(db =>
        {
            var videoCategory = new VideoCategory { Name = "tv-category" };
            // The TV video is linked to the category object itself, so its category key is set
            // when the rows are saved.
            db.AddRange(new PodcastCategory { Name = "podcast-category" }, videoCategory,
                new Notification { Title = "notice", CreatedDate = new DateTime(2022, 2, 20) },
                new VideoTv { Title = "tv", VideoSrc = "tv.mp4", VideoCategory = videoCategory },
                new Podcast { Title = "cast", FileSrc = "cast.mp3" });
            return 0;
        });
        Assert.Contains("podcast-category", await Values("/api/PublicApi/PodCastCategory", "name"));
        Assert.Contains("tv-category", await Values("/api/PublicApi/VideoTvCategory", "name"));
        // The created date comes back as a Persian calendar date in year/month/day form, not as
        // the stored Gregorian date.
        Assert.Contains("1400/12/01", await Values("/api/PublicApi/Notifications", "createdDate"));
        Assert.Contains(await Values("/api/PublicApi/GetAllVideoTv", "videoSrc"), s => s.EndsWith("/Media/VideoTv/tv.mp4"));
        Assert.Contains(await Values("/api/PublicApi/GetAllPodcast", "fileSrc"), s => s.EndsWith("/Media/Podcast/cast.mp3"));
    }

    [Fact]
    public async Task NewsComeByCategoryAndAnalysisFlagInPagesOf15()
    {
        app.Db(db =>
        {
            // Adds 16 news rows in category 6, which type=commodity is expected to select, plus
            // one analysis row in the same category.
            db.AddRange(Enumerable.Range(1, 16).Select(i => new News { Title = "news" + i, NewsCategoryId = 6 }));
            db.Add(new News { Title = "analysis", NewsCategoryId = 6, IsAnalysis = true });
            return 0;
        });
        var first = await AppFixture.Json(await app.Http().GetAsync("/api/PublicApi/GetNews?type=commodity"));
        // The analysis row is not counted, so the total is 16. The first page holds 15 rows and
        // page 2 holds the one left over. This only works if no other test adds news in this
        // category.
        Assert.Equal(16, first.GetProperty("rowsCount").GetInt32());
        Assert.Equal(15, first.GetProperty("data").GetArrayLength());
        var second = await AppFixture.Json(await app.Http().GetAsync("/api/PublicApi/GetNews?type=commodity&page=2"));
        Assert.Single(second.GetProperty("data").EnumerateArray());
        var analysis = await AppFixture.Json(await app.Http().GetAsync("/api/PublicApi/GetNews?type=commodity&isAnalysis=true"));
        // With isAnalysis=true only the analysis row comes back.
        Assert.Equal("analysis", analysis.GetProperty("data").EnumerateArray().Single().GetProperty("title").GetString());
    }
}
