/*
 * Drives the account API end to end over HTTP: phone and email sign-up, verification by code,
 * resending a code after expiry, password reset, and lockout after wrong tries. Post sends JSON to
 * /api/Account/{action} and returns the parsed answer. ExpireCode writes an earlier
 * ExpireLoginCode through the database, so the next resend or verify sees the current code as
 * expired. Each test uses its own phone number or email because every test in the "app" collection
 * shares one AppFixture.
 */
using System.Net.Http.Json;
using System.Text.Json;

namespace TelvaNor.Api.Tests;

[Collection("app")]
public class AccountTests(AppFixture app)
{
    async Task<JsonElement> Post(string action, object body) =>
        await AppFixture.Json(await app.Http().PostAsJsonAsync("/api/Account/" + action, body));

    /// <summary>
    /// Sets the expiry one minute in the past, so the API treats the current code as expired
    /// without the test having to wait.
    /// </summary>
    void ExpireCode(string userName) => app.Db(db => db.Users.Single(u => u.UserName == userName).ExpireLoginCode = DateTime.Now.AddMinutes(-1));

    [Fact]
    public async Task PhoneAccountIsVerifiedBySmsAndSignsIn()
    {
        const string phone = "09350000001";
        Assert.True((await Post("Register", new { name = "Ali", family = "R", phoneNumber = phone, password = "Pass123" })).GetProperty("isSuccess").GetBoolean());
        var unconfirmed = await Post("Login", new { phoneNumber = phone, password = "Pass123" });
        // An unconfirmed phone gets the marker "needToVerify" in data, while VerifyUser below
        // returns a string in data that app.As uses for the signed-in call.
        Assert.Equal("needToVerify", unconfirmed.GetProperty("data").GetString());

        var verified = await Post("VerifyUser", new { phoneNumber = phone, code = await app.SmsCode(phone) });
        Assert.True((await app.As(verified.GetProperty("data").GetString()).PostAsync("/api/User/GetCurrentUser", null)).IsSuccessStatusCode);
        Assert.True((await Post("Login", new { phoneNumber = phone, password = "Pass123" })).GetProperty("isSuccess").GetBoolean());
    }

    [Fact]
    public async Task PhoneCodeIsResentAfterItExpiresAndResetsThePassword()
    {
        const string phone = "09350000002";
        await Post("Register", new { name = "Ali", family = "R", phoneNumber = phone, password = "Pass123" });
        // A resend is refused while the first code is still valid; only after ExpireCode does it
        // succeed, and it must issue a different code.
        Assert.False((await Post("ResendCode", new { phoneNumber = phone })).GetProperty("isSuccess").GetBoolean());
        ExpireCode(phone);
        var first = await app.SmsCode(phone);
        Assert.True((await Post("ResendCode", new { phoneNumber = phone })).GetProperty("isSuccess").GetBoolean());
        Assert.NotEqual(first, await app.SmsCode(phone));

        await Post("ResetPassword", new { phoneNumber = phone });
        // The code is read after ResetPassword, so it is the newest one for this phone, and the
        // new password must then sign in.
        var reset = await Post("ResetPasswordVerify", new { phoneNumber = phone, code = await app.SmsCode(phone), password = "Reset12" });
        Assert.True(reset.GetProperty("isSuccess").GetBoolean());
        Assert.True((await Post("Login", new { phoneNumber = phone, password = "Reset12" })).GetProperty("isSuccess").GetBoolean());
    }

    [Fact]
    public async Task EmailAccountIsVerifiedByMailAndSignsInWithItsPassword()
    {
        const string email = "reza@mail.example";
        var malformed = await app.Http().PostAsJsonAsync("/api/Account/RegisterWithEmail", new { name = "Reza", family = "M", email = "svcbad123" });
        var errors = (await malformed.Content.ReadFromJsonAsync<JsonElement>()).GetProperty("errors");
        // A malformed email fails model validation with the Persian message under errors.Email,
        // and no user row is stored for it.
        Assert.Equal("ایمیل وارد شده معتبر نمی باشد", errors.GetProperty("Email")[0].GetString());
        Assert.False(app.Db(db => db.Users.Any(u => u.Email == "svcbad123")));
        const string password = "Chosen12";
        Assert.True((await Post("RegisterWithEmail", new { name = "Reza", family = "M", email, password })).GetProperty("isSuccess").GetBoolean());
        var unconfirmed = await Post("LoginWithEmail", new { email, password });
        Assert.Equal("needToVerifyEmail", unconfirmed.GetProperty("data").GetString());

        // The address is sent in different letter case than at registration, yet verification must
        // succeed.
        var verified = await Post("VerifyEmail", new { email = "Reza@Mail.example", code = AppFixture.MailCode(email) });
        Assert.True(verified.GetProperty("isSuccess").GetBoolean());
        Assert.True((await Post("LoginWithEmail", new { email, password })).GetProperty("isSuccess").GetBoolean());
    }

    [Fact]
    public async Task EmailCodeIsResentAfterItExpiresAndResetsThePassword()
    {
        const string email = "mina@mail.example";
        await Post("RegisterWithEmail", new { name = "Mina", family = "S", email, password = "Pass123" });
        // Unlike ResendCode, the email resend answers with a non-success HTTP status while the
        // code is still valid.
        Assert.False((await app.Http().PostAsJsonAsync("/api/Account/ResendCodeEmail", new { email })).IsSuccessStatusCode);
        ExpireCode(email);
        Assert.True((await Post("ResendCodeEmail", new { email })).GetProperty("isSuccess").GetBoolean());

        // The reset and its verify both use the upper-cased address, and MailCode is asked for
        // that same spelling.
        var typed = email.ToUpper();
        Assert.True((await Post("ResetPasswordEmail", new { email = typed })).GetProperty("isSuccess").GetBoolean());
        var reset = await Post("ResetPasswordVerifyEmail", new { email = typed, code = AppFixture.MailCode(typed), password = "Reset12" });
        Assert.True(reset.GetProperty("isSuccess").GetBoolean());
    }

    [Fact]
    public async Task WrongCodesLockTheAccountAndAnExpiredCodeIsRefused()
    {
        const string email = "lock@mail.example";
        await Post("RegisterWithEmail", new { name = "L", family = "K", email, password = "Pass123" });
        var code = AppFixture.MailCode(email);
        // Five wrong codes lock verification, so the sixth try fails even with the right code and
        // gets a message containing "تعداد دفعات".
        for (var i = 0; i < 5; i++)
            Assert.False((await Post("VerifyEmail", new { email, code = "000000" })).GetProperty("isSuccess").GetBoolean());
        Assert.Contains("تعداد دفعات", (await Post("VerifyEmail", new { email, code })).GetProperty("message").GetString());

        await app.NewUser(new() { UserName = "09350000004", PhoneNumber = "09350000004", PhoneNumberConfirmed = true });
        for (var i = 0; i < 5; i++)
            await Post("Login", new { phoneNumber = "09350000004", password = "Guess99" });
        // After five failed logins, a sixth login with Pass123 must also be refused.
        Assert.False((await Post("Login", new { phoneNumber = "09350000004", password = "Pass123" })).GetProperty("isSuccess").GetBoolean());

        const string phone = "09350000003";
        await Post("Register", new { name = "E", family = "X", phoneNumber = phone, password = "Pass123" });
        ExpireCode(phone);
        // A code that has expired is refused with a message containing "منقضی", even though it is
        // the code that was sent.
        Assert.Contains("منقضی", (await Post("VerifyUser", new { phoneNumber = phone, code = await app.SmsCode(phone) })).GetProperty("message").GetString());
    }
}
