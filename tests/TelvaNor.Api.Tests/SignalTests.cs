/*
 * Adds two signals a day apart and checks that GetSignals lists the newer one first. It also
 * checks that GetSingleSignal gives the created date in the Persian calendar with hours and
 * minutes.
 */
using TelvaNor.Common.Entities.Signals;

namespace TelvaNor.Api.Tests;

[Collection("app")]
public class SignalTests(AppFixture app)
{
    [Fact]
    public async Task SignalsComeNewestFirstWithPersianDates()
    {
        var id = app.Db(db =>
        {
            var older = new Signal { Title = "older", CreatedDate = new DateTime(2022, 2, 20, 9, 30, 0) };
            db.AddRange(older, new Signal { Title = "newer", CreatedDate = new DateTime(2022, 2, 21, 9, 30, 0), Target1 = 2.5 });
            db.SaveChanges();
            return older.Id;
        });
        var client = app.As(await app.SignIn("09300000101"));

        var signals = await AppFixture.Json(await client.GetAsync("/api/TelvaNor/GetSignals"));
        // Signals from other tests are filtered out, and the endpoint's order is kept for these
        // two.
        var ours = signals.EnumerateArray().Select(s => s.GetProperty("title").GetString()).Where(t => t is "older" or "newer");
        Assert.Equal(["newer", "older"], ours);
        var single = await AppFixture.Json(await client.GetAsync($"/api/TelvaNor/GetSingleSignal?id={id}"));
        Assert.Equal("1400/12/01 09:30", single.GetProperty("createdDate").GetString());
    }
}
