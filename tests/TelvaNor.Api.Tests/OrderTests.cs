/*
 * Drives the order endpoints with signed-in users and then opens the payment callback pages. It
 * checks orders, activation times, purchases and discounts in the database. A pay link is the
 * configured NextPay payment path followed by the trans_id. A test marks a payment as paid by
 * adding that trans_id to PaidNextPay.Paid before opening the callback page, and leaving it out
 * makes the verify step fail. Each test uses its own package or education and its own phone
 * number, so Single can find its rows in the shared database.
 */
using System.Net;
using System.Net.Http.Json;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using TelvaNor.Common.Entities.LearnCategories;
using TelvaNor.Common.Entities.Orders;
using TelvaNor.Common.Entities.Packages;

namespace TelvaNor.Api.Tests;

[Collection("app")]
public class OrderTests(AppFixture app)
{
    /// <summary>
    /// Every expected pay link starts with this prefix, followed by the transaction id.
    /// </summary>
    string PayLinks => app.Services.GetRequiredService<IConfiguration>()["Gateways:NextPay"] + "/nx/gateway/payment/";

    /// <summary>
    /// The entity is saved first so that its generated key can be read through the id delegate.
    /// </summary>
    int Add<T>(T entity, Func<T, int> id) where T : class => app.Db(db =>
    {
        db.Add(entity);
        db.SaveChanges();
        return id(entity);
    });

    async Task<string> PayLink(HttpClient client, string action, object request)
    {
        var answer = await AppFixture.Json(await client.PostAsJsonAsync("/api/Order/" + action, request));
        Assert.True(answer.GetProperty("isSuccess").GetBoolean());
        Assert.StartsWith(PayLinks, answer.GetProperty("data").GetString());
        // Cuts off the prefix so only the trans_id is left. For the prefix followed by abc, the
        // result is abc.
        return answer.GetProperty("data").GetString()[PayLinks.Length..];
    }

    [Fact]
    public async Task FreePackageIsActivatedOnlyOnce()
    {
        var package = Add(new Package { Price = 0, DayCount = 7 }, p => p.Id);
        var client = app.As(await app.SignIn("09360000001"));

        var free = await AppFixture.Json(await client.PostAsJsonAsync("/api/Order/ChargeAccount", new { packageId = package }));
        Assert.Equal("FREE", free.GetProperty("data").GetString());
        // A free package sets the activation end about seven days ahead. The range allows for the
        // time between the call and this check.
        Assert.InRange(app.Db(db => db.Users.Single(u => u.UserName == "09360000001").ExpireActivationTime.Value), DateTime.Now.AddDays(6.9), DateTime.Now.AddDays(7));
        // Activating the same free package a second time is refused with 400.
        Assert.Equal(HttpStatusCode.BadRequest, (await client.PostAsJsonAsync("/api/Order/ChargeAccount", new { packageId = package })).StatusCode);
    }

    [Fact]
    public async Task PaidPackageCallbackFinishesTheOrderAndExtendsTheActivation()
    {
        var package = Add(new Package { Price = 90000, DayCount = 30 }, p => p.Id);
        var client = app.As(await app.SignIn("09360000002"));
        // The success page is expected to point back to this callBackUrl with status=success
        // appended.
        var transId = await PayLink(client, "ChargeAccount", new { packageId = package, callBackUrl = "https://app.example/back" });
        var order = app.Db(db => db.UserOrders.Single(o => o.PackageId == package));
        // The order stays unfinished until a callback is verified.
        Assert.False(order.IsFinally);

        PaidNextPay.Paid.Add(transId);
        // Success here depends on the verify call, which answers paid because the trans_id was
        // added to Paid just above.
        var page = await app.Page($"/VerifyPackage?trans_id={transId}&order_id={order.Id}&np_status=OK&amount=90000");
        Assert.Contains("پرداخت با موفقیت انجام شد", page);
        Assert.Contains("https://app.example/back?status=success", page);
        // After verification the order holds the trans_id.
        Assert.Equal(transId, app.Db(db => db.UserOrders.Find(order.Id)).TransActionId);
        Assert.InRange(app.Db(db => db.Users.Single(u => u.UserName == "09360000002").ExpireActivationTime.Value), DateTime.Now.AddDays(29.9), DateTime.Now.AddDays(30));
    }

    [Fact]
    public async Task UnpaidCallbackPageSaysThePaymentFailed()
    {
        var package = Add(new Package { Price = 50000, DayCount = 10 }, p => p.Id);
        var client = app.As(await app.SignIn("09360000003"));
        var transId = await PayLink(client, "ChargeAccount", new { packageId = package });
        var order = app.Db(db => db.UserOrders.Single(o => o.PackageId == package));

        // This trans_id is not in Paid, so the verify call does not answer paid and the order
        // stays unfinished.
        var page = await app.Page($"/VerifyPackage?trans_id={transId}&order_id={order.Id}&np_status=OK&amount=50000");
        Assert.Contains("پرداخت ناموفق بود", page);
        Assert.False(app.Db(db => db.UserOrders.Find(order.Id)).IsFinally);
    }

    [Fact]
    public async Task EducationIsBoughtWithADiscountCodeThatTheCallbackUsesUp()
    {
        var education = Add(new LearnCategory { Title = "price action", Price = 500000 }, e => e.Id);
        Add(new Discount { Code = "987654", DiscountPrice = 100000, IsActive = true }, d => d.Id);
        var client = app.As(await app.SignIn("09360000004"));
        // An unknown discount code still gets a success status code, but isSuccess is false.
        var wrong = await AppFixture.Json(await client.PostAsJsonAsync("/api/Order/BuyEducation", new { educationId = education, discountCode = "111111" }));
        Assert.False(wrong.GetProperty("isSuccess").GetBoolean());

        var transId = await PayLink(client, "BuyEducation", new { educationId = education, discountCode = "987654", callBackUrl = "https://app.example/back" });
        var order = app.Db(db => db.VideoOrders.Single(o => o.LearnCategoryId == education));
        PaidNextPay.Paid.Add(transId);
        // The amount is 400000, which is the price of 500000 less the 100000 discount.
        var page = await app.Page($"/VerifyEducation?trans_id={transId}&order_id={order.Id}&np_status=OK&amount=400000");
        Assert.Contains("پرداخت با موفقیت انجام شد", page);

        var user = app.Db(db => db.Users.Single(u => u.UserName == "09360000004").Id);
        Assert.True(app.Db(db => db.UserInVideos.Any(u => u.UserId == user && u.LearnCategoryId == education)));
        var discount = app.Db(db => db.Discounts.Single(d => d.Code == "987654"));
        // Using the code deactivates it and records the buyer as its user.
        Assert.False(discount.IsActive);
        Assert.Equal(user, discount.UserId);
    }

    [Fact]
    public async Task BuyWithCryptoMakesAnOrderAndALink()
    {
        var education = Add(new LearnCategory { Title = "crypto", Price = 300000 }, e => e.Id);
        var client = app.As(await app.SignIn("09360000005"));
        var link = await PayLink(client, "BuyWithCrypto", new { educationId = education });
        var order = app.Db(db => db.VideoOrders.Single(o => o.LearnCategoryId == education));
        Assert.False(order.IsFinally);
        // The crypto order must reach the received crypto list carrying the order id as a string
        // and the same trans_id that ends the link.
        Assert.Contains(await app.Received("crypto"), o => o.GetProperty("orderId").GetString() == order.Id.ToString()
            && o.GetProperty("trans_id").GetString() == link);
    }
}
