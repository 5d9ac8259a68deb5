// Stand-in for the outside services that TelvaNor calls, served on a loopback port for runs on
// this machine (started by stubs/run): the SMS gateway, the NextPay and Bitrah payment gateways
// (plain billing stand-ins: nothing is ever paid here), Expo's push service, and the market-price
// pages of shakhesban and tgju, built from the quote rows in quotes.txt.
using System.Collections.Concurrent;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

var app = WebApplication.Create(args);
var print = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
var sms = new ConcurrentQueue<object>();
var pushes = new ConcurrentQueue<object>();
var cryptoOrders = new ConcurrentQueue<object>();

void Record(ConcurrentQueue<object> received, string what, object item)
{
    received.Enqueue(item);
    Console.WriteLine(what + " " + JsonSerializer.Serialize(item, print));
}

// SMS gateway: a message by pattern with its variables, and a plain text message.
app.MapPost("/v1/messages/patterns/send", (JsonObject body) =>
{
    Record(sms, "sms", new { recipient = (string)body["recipient"], pattern = (string)body["code"], variables = body["variable"]?.DeepClone() });
    return Results.Ok(new { status = "OK", messageId = sms.Count });
});
app.MapPost("/api/select", (JsonObject body) =>
{
    foreach (var to in body["to"].AsArray())
        Record(sms, "sms", new { recipient = (string)to, text = (string)body["message"] });
    return Results.Ok(new { status = "OK", messageId = sms.Count });
});
app.MapGet("/sms", () => sms);

// NextPay: each order gets a new trans_id; verify answers unpaid (any code but 0).
app.MapPost("/nx/gateway/token", () => Results.Ok(new { code = -1, trans_id = Guid.NewGuid().ToString() }));
app.MapPost("/nx/gateway/verify", (JsonObject body) => Results.Ok(new { code = -2, trans_id = (string)body["trans_id"] }));

// Bitrah: login hands out a fresh token, an order gets a reference, a trans_id and a pay address,
// and its status is unpaid; GET /crypto lists the orders with what they were given.
app.MapPost("/api/v1/authentication/login", () => Results.Ok(new { data = new { token = Guid.NewGuid().ToString("N") } }));
app.MapPost("/api/v1/order/submit/wr", (HttpRequest request, JsonObject body) =>
{
    var refId = Guid.NewGuid().ToString("N");
    var order = new { orderId = body["order_id"]?.ToString(), refId, trans_id = Guid.NewGuid().ToString() };
    Record(cryptoOrders, "crypto", order);
    return Results.Ok(new { token = Guid.NewGuid().ToString("N"), redirectUrl = $"{request.Scheme}://{request.Host}/bitrah/{refId}", order.refId, order.trans_id });
});
app.MapGet("/crypto", () => cryptoOrders);
app.MapPost("/api/v1/order/status/rd", (JsonObject body) => Results.Ok(new { refId = (string)body["refId"], status = "unpaid" }));

// Expo push service: one ticket for each device token.
app.MapPost("/--/api/v2/push/send", (JsonObject body) =>
{
    var to = body["to"].AsArray().Select(t => (string)t).ToArray();
    Record(pushes, "push", new { to, title = (string)body["title"], body = (string)body["body"] });
    return Results.Ok(new { data = to.Select(_ => new { status = "ok", id = Guid.NewGuid() }) });
});
app.MapGet("/push", () => pushes);

// Market-price pages. In quotes.txt "# <path>" starts a page, "## <kind> <attributes>" a table of
// it, "//" a comment, and every other line is a row with its cells separated by "|". The markup keeps a whitespace
// text node between elements, as the pages do, except between the rows of a "packed" table.
var pages = new Dictionary<string, string>();
string page = null, table = null, rows = null;
void CloseTable()
{
    if (table == null) return;
    var kind = table.Split(' ', 2)[0];
    var attributes = table.Length > kind.Length ? table[(kind.Length + 1)..] : "";
    var body = $"<table{(kind == "div" ? "" : " " + attributes)}>\n<thead><tr><th>نام</th></tr></thead>\n<tbody>{rows}{(kind == "packed" ? "" : "\n")}</tbody>\n</table>";
    pages[page] += kind switch
    {
        "list" => $"<table {attributes}>{rows}\n</table>\n",
        "div" => $"<div {attributes}>\n{body}\n</div>\n",
        _ => body + "\n"
    };
    table = null;
}
foreach (var line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "quotes.txt")).Where(l => l.Trim() != "" && !l.StartsWith("//")))
{
    if (line.StartsWith("## ") || line.StartsWith("# ")) CloseTable();
    if (line.StartsWith("## ")) (table, rows) = (line[3..], "");
    else if (line.StartsWith("# ")) pages[page = line[2..]] = "";
    else rows += (table.StartsWith("packed") && rows != "" ? "" : "\n") + "<tr>" + string.Concat(line.Split('|').Select(cell => $"\n<td>{cell}</td>")) + "\n</tr>";
}
CloseTable();
app.MapGet("/{**path}", (HttpRequest request) =>
    pages.TryGetValue(request.Path + request.QueryString, out var html)
        ? Results.Content($"<!DOCTYPE html>\n<html dir=\"rtl\">\n<body>\n{html}</body>\n</html>", "text/html; charset=utf-8")
        : Results.NotFound());

app.Run();
