/*
 * Exercises the admin panel the way a browser does. StaffSignIn gives a cookie client, and Submit
 * reads each form page and posts its fields with that page's antiforgery token. app.Db reads or
 * seeds rows to check what each action stored. Tests cover sign-in and role limits, bug reports,
 * the FAQ, discount codes and the app's discount switch, banners, home content, sliders, TV videos
 * and education videos. Uploads are checked on disk through app.Media: new files must exist and
 * replaced or deleted ones must be gone.
 */
using System.Net;
using System.Net.Http.Json;
using TelvaNor.Common.Entities.Applications;
using TelvaNor.Common.Entities.LearnCategories;
using TelvaNor.Common.Entities.Orders;
using TelvaNor.Common.Entities.Videos;

namespace TelvaNor.Api.Tests;

[Collection("app")]
public class AdminTests(AppFixture app)
{
    [Fact]
    public async Task SignInLeadsBackToThePageAskedForAndRefusesAWrongPassword()
    {
        var anonymous = await app.Http().GetAsync("/AdminCP/CommonQuestions");
        // Without a session the panel redirects to the login page and carries the page first asked
        // for in ReturnUrl.
        Assert.StartsWith("/AdminCP/Account/Login?ReturnUrl=", anonymous.Headers.Location.PathAndQuery);

        var client = app.Http();
        var wrong = await client.Submit("/AdminCP/Account/Login", new() { ["userName"] = "_admin_ad", ["password"] = "wrong" });
        // A wrong password shows the login form again with 200 instead of redirecting.
        Assert.Equal(HttpStatusCode.OK, wrong.StatusCode);
        // The returnUrl field sends the signed-in user back to the page first asked for.
        var signedIn = await client.Submit("/AdminCP/Account/Login?ReturnUrl=%2FAdminCP%2FCommonQuestions", new() { ["userName"] = "_admin_ad", ["password"] = AdminPanel.AdminPassword, ["returnUrl"] = "/AdminCP/CommonQuestions" });
        Assert.Equal("/AdminCP/CommonQuestions", signedIn.Headers.Location.OriginalString);
    }

    [Fact]
    public async Task NewEmployeeSignsInAndIsKeptOutOfAdminOnlyPages()
    {
        var admin = await app.StaffSignIn();
        var created = await admin.Submit("/AdminCP/Employee/Create", new() { ["Name"] = "Sima", ["Family"] = "T", ["Email"] = "sima@staff.example", ["Password"] = "Staff123", ["ConfirmPassword"] = "Staff123" });
        // A successful create redirects, and the new address then shows in the employee list.
        Assert.Equal(HttpStatusCode.Redirect, created.StatusCode);
        Assert.Contains("sima@staff.example", await admin.Page("/AdminCP/Employee"));
        var customer = await app.NewUser(new() { UserName = "taken@staff.example", Email = "taken@staff.example" });
        // An email already held by a customer is refused with the form shown again (200), and that
        // customer gains no role row.
        var taken = await admin.Submit("/AdminCP/Employee/Create", new() { ["Name"] = "T", ["Family"] = "T", ["Email"] = "taken@staff.example", ["Password"] = "Staff123", ["ConfirmPassword"] = "Staff123" });
        Assert.Equal(HttpStatusCode.OK, taken.StatusCode);
        Assert.DoesNotContain(customer.Id, app.Db(db => db.UserRoles.Select(r => r.UserId).ToList()));

        var employee = await app.StaffSignIn("sima@staff.example", "Staff123");
        // The employee can open /AdminCP/TelvaNor but is sent back to login from
        // /AdminCP/Discount.
        Assert.Equal(HttpStatusCode.OK, (await employee.GetAsync("/AdminCP/TelvaNor")).StatusCode);
        Assert.StartsWith("/AdminCP/Account/Login", (await employee.GetAsync("/AdminCP/Discount")).Headers.Location.AbsolutePath);
    }

    [Fact]
    public async Task HomeAndBugReportsShowTheReportsOfUsers()
    {
        // A report sent through the user API must show on /bugsrp together with the reporter's
        // phone number.
        await app.As(await app.SignIn("09380000001")).PostAsJsonAsync("/api/User/SendReport", new { description = "prices do not load" });
        var admin = await app.StaffSignIn();
        Assert.Contains("پنل مدیریت", await admin.Page("/AdminCP"));
        var reports = await admin.Page("/bugsrp");
        Assert.Contains("prices do not load", reports);
        Assert.Contains("09380000001", reports);
    }

    [Fact]
    public async Task FaqIsListedCreatedEditedAndDeleted()
    {
        var admin = await app.StaffSignIn();
        // Submit reads the create page first so the post carries its token; the new row's id is
        // then looked up by its title.
        await admin.Submit("/AdminCP/CommonQuestions/Create", new() { ["Title"] = "faq-one", ["Description"] = "answer" });
        var id = app.Db(db => db.CommonQuestions.Single(q => q.Title == "faq-one").Id);
        Assert.Contains("faq-one", await admin.Page("/AdminCP/CommonQuestions"));
        Assert.Contains("answer", await admin.Page($"/AdminCP/CommonQuestions/Details/{id}"));

        // The edit and delete posts carry Id in the form body as well as in the route.
        await admin.Submit($"/AdminCP/CommonQuestions/Edit/{id}", new() { ["Id"] = id.ToString(), ["Title"] = "faq-two", ["Description"] = "answer" });
        Assert.Equal("faq-two", app.Db(db => db.CommonQuestions.Find(id)).Title);
        await admin.Submit($"/AdminCP/CommonQuestions/Delete/{id}", new() { ["Id"] = id.ToString() });
        Assert.Null(app.Db(db => db.CommonQuestions.Find(id)));
    }

    [Fact]
    public async Task DiscountCodesAreMadeListedAndShownInTheApp()
    {
        var admin = await app.StaffSignIn();
        // Count 3 with Price 45000 makes three codes, which are found by their DiscountPrice and
        // must all appear in the list.
        await admin.Submit("/AdminCP/Discount/Create", new() { ["Count"] = "3", ["Price"] = "45000" });
        var codes = app.Db(db => db.Discounts.Where(d => d.DiscountPrice == 45000).Select(d => d.Code).ToList());
        Assert.Equal(3, codes.Count);
        var list = await admin.Page("/AdminCP/Discount");
        Assert.All(codes, code => Assert.Contains(code, list));

        // The toggle form sits on the discount list page. Posting value=on sets ShowDiscount, and
        // posting no field clears it, just as an unchecked checkbox sends nothing.
        await admin.Submit("/AdminCP/Discount", new() { ["value"] = "on" }, "/AdminCP/Discount/ToggleShowDiscountInApp");
        Assert.True(app.Db(db => db.Settings.First()).ShowDiscount);
        await admin.Submit("/AdminCP/Discount", new(), "/AdminCP/Discount/ToggleShowDiscountInApp");
        Assert.False(app.Db(db => db.Settings.First()).ShowDiscount);

        await app.NewUser(new() { UserName = "09380000002", Name = "Used" });
        // A code tied to a user must show that user's user name on the DisabledCode page.
        app.Db(db => db.Add(new Discount { Code = "555111", User = db.Users.Single(u => u.UserName == "09380000002") }));
        Assert.Contains("09380000002", await admin.Page("/AdminCP/Discount/DisabledCode"));
    }

    [Fact]
    public async Task AppBannersAreUploadedAndOneIsReplaced()
    {
        // Existing banner rows are cleared first, so exactly one row can be expected after the
        // upload.
        app.Db(db => { db.RemoveRange(db.HomeAppImages); return 0; });
        var admin = await app.StaffSignIn();
        await admin.Submit("/AdminCP/HomeAppImages", new(), null, "ImageTop=top.jpg", "ImageBottom=bottom.jpg");
        var first = app.Db(db => db.HomeAppImages.Single());
        Assert.True(File.Exists(app.Media("AppBanner", first.BannerImageTop)));

        // Posting the row's Id with only a new top image replaces that file on disk and leaves the
        // bottom image as it was.
        await admin.Submit("/AdminCP/HomeAppImages", new() { ["Id"] = first.Id.ToString() }, null, "ImageTop=top2.jpg");
        var second = app.Db(db => db.HomeAppImages.Single());
        Assert.EndsWith("top2.jpg", second.BannerImageTop);
        Assert.False(File.Exists(app.Media("AppBanner", first.BannerImageTop)));
        Assert.Equal(first.BannerImageBottom, second.BannerImageBottom);
    }

    [Fact]
    public async Task WebHomeContentIsEditedWithItsImagesAndVideo()
    {
        var admin = await app.StaffSignIn();
        // Every string property of HomeDataViewModel is filled with its own name plus " text", so
        // any stored field can be checked by value.
        var fields = typeof(TelvaNor.Common.ViewModels.HomeDatas.HomeDataViewModel).GetProperties()
            .Where(p => p.PropertyType == typeof(string)).ToDictionary(p => p.Name, p => p.Name + " text");
        fields["Id"] = app.Db(db => db.HomeData.Select(h => h.Id).FirstOrDefault()).ToString();
        // A plain form post, without the page's antiforgery token or files, gets 400.
        Assert.Equal(HttpStatusCode.BadRequest, (await admin.PostAsync("/AdminCP/HomeManagment", new FormUrlEncodedContent(fields))).StatusCode);
        var saved = await admin.Submit("/AdminCP/HomeManagment", fields, null, "ImageTop=top.jpg", "Sec3Image2=s3.jpg", "VideoSrc=intro.mp4");
        // A valid save redirects to the site root, and the uploaded video is stored under
        // Media/AcademyImage.
        Assert.Equal("/", saved.Headers.Location.OriginalString);

        var home = app.Db(db => db.HomeData.Single());
        Assert.Equal("TitleSec4 text", home.TitleSec4);
        Assert.True(File.Exists(app.Media("AcademyImage", home.VideoSrc)));
        Assert.Contains("Sec2DescriptionItem6 text", await admin.Page("/AdminCP/HomeManagment"));
    }

    [Fact]
    public async Task WebSliderImageIsAddedAndDeletedWithItsFile()
    {
        var admin = await app.StaffSignIn();
        await admin.Submit("/AdminCP/SliderImageWebs/Create", new(), null, "image=web-slide.jpg");
        // The stored image name ends with the uploaded one, so the slide is found with EndsWith
        // rather than equality.
        var slide = app.Db(db => db.WebSliderImage.Single(s => s.Image.EndsWith("web-slide.jpg")));
        Assert.True(File.Exists(app.Media("AcademyImage", slide.Image)));
        Assert.Contains(slide.Image, await admin.Page("/AdminCP/SliderImageWebs"));

        // Deleting the slide must remove both the row and its file under Media/AcademyImage.
        await admin.Submit($"/AdminCP/SliderImageWebs/Delete/{slide.Id}", new() { ["Id"] = slide.Id.ToString() });
        Assert.Null(app.Db(db => db.WebSliderImage.Find(slide.Id)));
        Assert.False(File.Exists(app.Media("AcademyImage", slide.Image)));
    }

    [Fact]
    public async Task TvSlideIsCreatedEditedAndDeleted()
    {
        var admin = await app.StaffSignIn();
        await admin.Submit("/AdminCP/TvSlider/Create", new() { ["NavigateTo"] = "Tv", ["Params"] = "{}" }, null, "Image=tv-slide.jpg");
        var slide = app.Db(db => db.TvSliderImages.Single(s => s.Image.EndsWith("tv-slide.jpg")));
        Assert.Contains(slide.Image, await admin.Page("/AdminCP/TvSlider"));
        Assert.Contains("Tv", await admin.Page($"/AdminCP/TvSlider/Details/{slide.Id}"));

        // The edit sends no file, and only the change of NavigateTo to News is checked.
        await admin.Submit($"/AdminCP/TvSlider/Edit/{slide.Id}", new() { ["Id"] = slide.Id.ToString(), ["NavigateTo"] = "News", ["Params"] = "{}" });
        Assert.Equal("News", app.Db(db => db.TvSliderImages.Find(slide.Id)).NavigateTo);
        await admin.Submit($"/AdminCP/TvSlider/Delete/{slide.Id}", new() { ["Id"] = slide.Id.ToString() });
        Assert.Null(app.Db(db => db.TvSliderImages.Find(slide.Id)));
    }

    [Fact]
    public async Task TvVideoIsUploadedEditedAndDeletedWithItsFiles()
    {
        // Seeds a video category and returns its id for the form's VideoCategoryId.
        var category = app.Db(db => { var c = new VideoCategory { Name = "analysis" }; db.Add(c); db.SaveChanges(); return c.Id; });
        var admin = await app.StaffSignIn();
        // The create page must post to its own path, which Submit then takes as the first form
        // action.
        Assert.Contains("action=\"/AdminCP/VideoTvs/Create\"", await admin.GetStringAsync("/AdminCP/VideoTvs/Create"));
        var created = await admin.Submit("/AdminCP/VideoTvs/Create", new() { ["Title"] = "tv-video", ["Description"] = "d", ["VideoCategoryId"] = category.ToString() }, null, "File=show.mp4", "Image=show.jpg");
        // A successful create redirects to the list, where the category name must show.
        Assert.Equal("/AdminCP/VideoTvs", created.Headers.Location.OriginalString);
        var video = app.Db(db => db.VideoTvs.Single(v => v.Title == "tv-video"));
        Assert.True(File.Exists(app.Media("VideoTv", video.VideoSrc)));
        Assert.Contains("analysis", await admin.Page("/AdminCP/VideoTvs"));
        Assert.Contains("tv-video", await admin.Page($"/AdminCP/VideoTvs/Details/{video.Id}"));

        await admin.Submit($"/AdminCP/VideoTvs/Edit/{video.Id}", new() { ["Id"] = video.Id.ToString(), ["Title"] = "tv-video-2", ["Description"] = "d", ["VideoCategoryId"] = category.ToString() });
        Assert.Equal("tv-video-2", app.Db(db => db.VideoTvs.Find(video.Id)).Title);
        // Deleting the video removes its row and its file under Media/VideoTv.
        await admin.Submit($"/AdminCP/VideoTvs/Delete/{video.Id}", new() { ["Id"] = video.Id.ToString() });
        Assert.Null(app.Db(db => db.VideoTvs.Find(video.Id)));
        Assert.False(File.Exists(app.Media("VideoTv", video.VideoSrc)));
    }

    [Fact]
    public async Task EducationVideoIsEditedAndItsFilesReplaced()
    {
        // Seeds a course with one lesson whose VideoSrc is old.mp4 and writes that file under
        // Media/videos, so the edit can be seen removing it.
        var (video, education) = app.Db(db =>
        {
            var course = new LearnCategory { Title = "target course", Videos = [new Video { Name = "lesson", Description = "d", VideoSrc = "old.mp4" }] };
            db.Add(course);
            db.SaveChanges();
            return (course.Videos.Single().Id, course.Id);
        });
        Directory.CreateDirectory(Path.GetDirectoryName(app.Media("videos", "old.mp4")));
        File.WriteAllText(app.Media("videos", "old.mp4"), "old");
        var admin = await app.StaffSignIn();
        var list = await admin.Page("/AdminCP/Videos");
        Assert.Contains("target course", list);
        // The list must link the lesson to its edit page and name its course.
        Assert.Contains($"href=\"/AdminCP/Videos/Edit/{video}\"", list);
        Assert.Contains("target course", await admin.Page($"/AdminCP/Videos/Edit/{video}"));

        // Uploading Video and Image replaces the stored files: the new ones exist under videos and
        // coverImages, old.mp4 is gone, and the answer redirects back to the same edit page.
        var saved = await admin.Submit($"/AdminCP/Videos/Edit/{video}", new() { ["Id"] = video.ToString(), ["Name"] = "lesson 1", ["Description"] = "d", ["CategoryId"] = education.ToString() }, null, "Video=new.mp4", "Image=cover.jpg");
        Assert.Equal($"/AdminCP/Videos/Edit/{video}", saved.Headers.Location.OriginalString);
        var stored = app.Db(db => db.Videos.Find(video));
        Assert.Equal("lesson 1", stored.Name);
        Assert.True(File.Exists(app.Media("videos", stored.VideoSrc)));
        Assert.True(File.Exists(app.Media("coverImages", stored.CoverSrc)));
        Assert.False(File.Exists(app.Media("videos", "old.mp4")));
    }
}
