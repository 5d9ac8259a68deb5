/*
 * Creates, edits, targets and deletes signals through the admin pages as a staff client. It checks
 * the database, the push messages sent and the SignalR updates. Each signal gets a unique title so
 * Single can find it. The hub test joins the room of one signal and expects an Update for that
 * signal's edit and for its target, but none for another signal's edit.
 */
using System.Net.Http.Json;
using Microsoft.AspNetCore.Http.Connections;
using Microsoft.AspNetCore.SignalR.Client;
using TelvaNor.Common.Entities.Notification;
using TelvaNor.Common.Entities.User;

namespace TelvaNor.Api.Tests;

[Collection("app")]
public class SignalAdminTests(AppFixture app)
{
    /// <summary>
    /// Form fields shared by create and edit. Each call copies them with new(Levels) and overrides
    /// single fields.
    /// </summary>
    static readonly Dictionary<string, string> Levels = new() { ["Title"] = "BTC/USDT", ["SignalType"] = "Long", ["Status"] = "open", ["Entry1"] = "64000", ["Target1"] = "66000" };

    async Task<int> CreateSignal(HttpClient admin, string title)
    {
        await admin.Submit("/AdminCP/TelvaNor/Create", new(Levels) { ["Title"] = title }, null, "ImageSrc=chart.png");
        // The signal is found by its title, so each title must be unique across the tests.
        return app.Db(db => db.Signal.Single(s => s.Title == title).Id);
    }

    [Fact]
    public async Task SignalIsCreatedPushedToActiveUsersEditedTargetedAndDeleted()
    {
        // The user's activation runs three days ahead and the user has a push token, and the new
        // signal's push must reach that token.
        var user = await app.NewUser(new UserApp { UserName = "09390000001", ExpireActivationTime = DateTime.Now.AddDays(3) });
        app.Db(db => db.Add(new NotificationToken { PushToken = "ExponentPushToken[active]", UserAppId = user.Id }));
        var admin = await app.StaffSignIn();

        var id = await CreateSignal(admin, "ETH/USDT");
        var signal = app.Db(db => db.Signal.Find(id));
        Assert.InRange(signal.CreatedDate, DateTime.Now.AddMinutes(-1), DateTime.Now);
        // No StopLoss field was posted on create, so it stays null.
        Assert.Null(signal.StopLoss);
        Assert.Contains(await app.Received("push"), p => p.GetProperty("to").EnumerateArray().Any(t => t.GetString() == "ExponentPushToken[active]")
            && p.GetProperty("body").GetString().Contains("ETH/USDT"));
        Assert.Contains("ETH/USDT", await admin.Page("/AdminCP/TelvaNor"));
        Assert.Contains("64000", await admin.Page($"/AdminCP/TelvaNor/Details/{id}"));

        await admin.Submit($"/AdminCP/TelvaNor/Edit/{id}", new(Levels) { ["Id"] = id.ToString(), ["Title"] = "ETH/USDT", ["StopLoss"] = "61000" });
        Assert.Equal(61000, app.Db(db => db.Signal.Find(id)).StopLoss);
        // The posted target value becomes the signal's CurrentPoint, as the next assert checks.
        await admin.Submit($"/AdminCP/TelvaNor/Edit/{id}", new() { ["value"] = "66000", ["status"] = "تارگت 1" }, $"/AdminCP/TelvaNor/ActiveTarget/{id}");
        Assert.Equal(66000, app.Db(db => db.Signal.Find(id)).CurrentPoint);

        await admin.Submit($"/AdminCP/TelvaNor/Delete/{id}", new() { ["Id"] = id.ToString() });
        Assert.Null(app.Db(db => db.Signal.Find(id)));
    }

    [Fact]
    public async Task ClientInTheRoomOfASignalHearsOfItsEditAndTarget()
    {
        var admin = await app.StaffSignIn();
        var id = await CreateSignal(admin, "XRP/USDT");
        var other = await CreateSignal(admin, "ADA/USDT");
        var hub = new HubConnectionBuilder()
            .WithUrl(new Uri(app.Server.BaseAddress, "signalHub"), HttpTransportType.LongPolling, o => o.HttpMessageHandlerFactory = _ => app.Server.CreateHandler())
            .Build();
        var updates = new List<int>();
        // Handlers can run on other threads, so the list is locked when it is written.
        hub.On<int>("Update", signal => { lock (updates) updates.Add(signal); });
        await hub.StartAsync();
        await hub.InvokeAsync("AddToSignalRoom", id);

        await admin.Submit($"/AdminCP/TelvaNor/Edit/{other}", new(Levels) { ["Id"] = other.ToString(), ["Title"] = "ADA/USDT" });
        await admin.Submit($"/AdminCP/TelvaNor/Edit/{id}", new(Levels) { ["Id"] = id.ToString(), ["Title"] = "XRP/USDT" });
        await admin.Submit($"/AdminCP/TelvaNor/Edit/{id}", new() { ["value"] = "0.7", ["status"] = "تارگت 1" }, $"/AdminCP/TelvaNor/ActiveTarget/{id}");
        // Waits up to about five seconds, in 50 steps of 100 ms, until two updates have arrived.
        for (var i = 0; i < 50 && updates.Count < 2; i++)
            await Task.Delay(100);
        await hub.DisposeAsync();
        // There must be exactly two updates, both for the joined signal, because the other
        // signal's edit must not reach this room.
        Assert.Equal([id, id], updates);
    }
}
