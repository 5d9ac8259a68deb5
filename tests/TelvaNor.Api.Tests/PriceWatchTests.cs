/*
 * Calls each PriceWatch action and checks the row count, the first row's name, and that every
 * percent starts with a digit.
 */
namespace TelvaNor.Api.Tests;

[Collection("app")]
public class PriceWatchTests(AppFixture app)
{
    [Theory]
    [InlineData("StockMarketPrice", 3, "فولاد مبارکه اصفهان")]
    [InlineData("OTCPrice", 2, "ذوب آهن اصفهان")]
    [InlineData("CommodityExchange", 2, "سکه تمام بهار آزادی")]
    [InlineData("Mortgageloan", 2, "تسهیلات مسکن فروردین")]
    [InlineData("GoldPrice", 6, "انس طلا")]
    [InlineData("Commodity", 11, "نفت برنت")]
    [InlineData("Currency", 36, "دلار آزاد")]
    [InlineData("DiffCurrency", 4, "دلار / تتر")]
    [InlineData("Basemetal", 8, "مس")]
    [InlineData("Energy", 4, "نفت برنت")]
    public async Task EachActionGivesTheRowsOfItsPage(string action, int rows, string first)
    {
        var list = await AppFixture.Json(await app.Http().GetAsync("/api/PriceWatch/" + action));
        Assert.Equal(rows, list.GetArrayLength());
        Assert.Equal(first, list[0].GetProperty("name").GetString());
        // The pattern allows an optional minus sign before the digit, so values like -1.2 and 3
        // pass, while an empty string or a leading plus sign fails.
        Assert.All(list.EnumerateArray(), row => Assert.Matches(@"^-?\d", row.GetProperty("percent").GetString()));
    }
}
