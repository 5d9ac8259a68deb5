/*
 * Resolves the payment, SMS, mail and file services from the app's container and calls each one
 * directly. It then checks the results through the fixture's Received and Mail helpers or in the
 * web root's Media folder.
 */
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using TelvaNor.Common.Services.BitRahPayment;
using TelvaNor.Common.Services.BitRahPayment.Models;
using TelvaNor.Common.Services.EmailService;
using TelvaNor.Common.Services.SaveFile;
using TelvaNor.Common.Services.SmSSender;

namespace TelvaNor.Api.Tests;

/// <summary>
/// The library's services as Program registers them.
/// </summary>
[Collection("app")]
public class LibraryTests(AppFixture app)
{
    /// <summary>
    /// Each call creates a new scope, so services resolved by separate calls are separate scoped
    /// instances.
    /// </summary>
    T Service<T>() => app.Services.CreateScope().ServiceProvider.GetRequiredService<T>();

    [Fact]
    public async Task BitrahOrderIsSubmittedAndItsStatusAsked()
    {
        var bitrah = Service<IBitrahPayment>();
        var order = await bitrah.PaymentRequest(new BitrahPaymentRequest { orderId = "42", rialValue = 1_000_000, Coin = "USDT" });
        Assert.NotEmpty(order.token);
        // The redirect URL must end with the refId, and that refId is then used to ask for the
        // order's status.
        Assert.EndsWith(order.refId, order.redirectUrl);

        var status = await bitrah.PaymentVerify(order.refId);
        Assert.Equal(order.refId, status.refId);
        // The status answer repeats the refId but carries no token.
        Assert.Null(status.token);
    }

    [Fact]
    public async Task SmsServiceSendsTextAndEachPattern()
    {
        var sms = Service<ISmsService>();
        await sms.SendMessage("09370000001", "سلام");
        await sms.SendPattern("09370000002", "123456");
        await sms.SendDiscountCode("09370000003", "654321");
        await sms.SendPatternWelcome("09370000004", "Ali R", "WELCOME");

        // Each message goes to a different number so that Single can pick it out, and Single
        // throws if the same number was also used elsewhere.
        var received = await app.Received("sms");
        string Sent(string phone, Func<System.Text.Json.JsonElement, string> part) => part(received.Single(s => s.GetProperty("recipient").GetString() == phone));
        Assert.Equal("سلام", Sent("09370000001", s => s.GetProperty("text").GetString()));
        Assert.Equal("123456", Sent("09370000002", s => s.GetProperty("variables").GetProperty("verifyCode").GetString()));
        Assert.Equal("654321", Sent("09370000003", s => s.GetProperty("variables").GetProperty("discountCode").GetString()));
        // The welcome pattern is sent with its pattern code, and the name goes in the discountCode
        // variable, so both are joined to compare against one string.
        Assert.Equal("WELCOME Ali R", Sent("09370000004", s => s.GetProperty("pattern").GetString() + " " + s.GetProperty("variables").GetProperty("discountCode").GetString()));
    }

    [Fact]
    public async Task EmailIsSentThroughTheMailServer()
    {
        await Service<IEmailSenderService>().SendEmailAsync("news@mail.example", "خبر", "متن خبر");
        // The stored mail is the To and Subject headers, a blank line, then the body. TrimEnd
        // drops any line ending after the body.
        Assert.Equal("To: news@mail.example\nSubject: خبر\n\nمتن خبر", AppFixture.Mail("news@mail.example").TrimEnd());
    }

    [Fact]
    public void SaveFileKeepsReplacesAndDeletesFiles()
    {
        var files = Service<ISaveFileService>();
        var folder = Path.Combine(Service<IWebHostEnvironment>().WebRootPath, "Media", "LibraryTest");
        // Builds a 4-byte in-memory upload. The length argument 4 matches the four bytes of data.
        IFormFile Upload(string name) => new FormFile(new MemoryStream("data"u8.ToArray()), 0, 4, "file", name);

        var first = files.UploadFile(new SaveFileServiceRequest { File = Upload("a.jpg"), FolderName = "LibraryTest" });
        Assert.True(File.Exists(Path.Combine(folder, first)));
        // When no File is given but OldFileName is set, UploadFile returns the old name unchanged.
        Assert.Equal(first, files.UploadFile(new SaveFileServiceRequest { FolderName = "LibraryTest", OldFileName = first }));

        // Uploading a new file with OldFileName set removes the old file, as the next assert
        // checks.
        var second = files.UploadFile(new SaveFileServiceRequest { File = Upload("b.jpg"), FolderName = "LibraryTest", OldFileName = first });
        Assert.False(File.Exists(Path.Combine(folder, first)));
        files.DeleteFIle(second, "LibraryTest");
        Assert.False(File.Exists(Path.Combine(folder, second)));
    }
}
