/*
 * Serves market quotes by fetching HTML pages from two configured gateway base URLs and reading
 * table cells into lists of simple string models. Each action works the same way: it downloads and
 * parses a page with HtmlAgilityPack, finds a table by id, class or data attribute, walks its rows
 * by child-node position and copies the text of fixed cell positions into model properties. No
 * state is shared between requests except the injected configuration, and nothing is cached, so
 * every call fetches the remote page again. Values are returned as the page's text, never parsed
 * as numbers.
 */
using HtmlAgilityPack;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using TelvaNor.Common.Entities.WebScriptModels;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TelvaNor.Api.Controllers.Api
{
    /// <summary>
    /// The attribute route gives each action its own path, for example GET
    /// /api/PriceWatch/StockMarketPrice for the first action below.
    /// </summary>
    [ApiController]
    [Route("/api/[controller]/[action]")]
    public class PriceWatchController : Controller
    {
        /// <summary>
        /// Only read for the "Gateways:Shakhesban" and "Gateways:Tgju" base URLs. If a key is
        /// missing the indexer yields null, and concatenation then leaves just the path suffix,
        /// such as "/markets/stock?flow=1".
        /// </summary>
        private readonly IConfiguration _config;

        public PriceWatchController(IConfiguration config)
        {
            _config = config;
        }

        [HttpGet]
        public IActionResult StockMarketPrice()
        {
            HtmlWeb hw = new HtmlWeb();
            // HtmlWeb.Load fetches synchronously, so the request thread waits for the remote page.
            // The flow query value selects which listing is read; OTCPrice differs only by flow=2.
            HtmlDocument htmlDocument = hw.Load(_config["Gateways:Shakhesban"] + "/markets/stock?flow=1");
            // First throws if no element has id "table-list", so a changed page layout fails the
            // request instead of returning an empty list. Keeping only odd-indexed children skips
            // the whitespace text nodes the parser places between element rows; for children
            // [text, row, text, row] only positions 1 and 3 are kept.
            IEnumerable<HtmlNode> rows = htmlDocument.DocumentNode.Descendants().First(n => n.Id == "table-list").ChildNodes
                .Where((item, index) => index % 2 != 0);
            List<BorsModel> list = new List<BorsModel>();
            foreach (HtmlNode item in rows)
            {
                // Cell positions are odd for the same reason: position 1 is the first element
                // cell, 3 the second, and so on up to 21. Note that NikName is read from position
                // 1, before Name at 3. Replace strips only line feeds, so spaces and carriage
                // returns stay in the values. ElementAt throws if a row has fewer than 22 child
                // nodes.
                BorsModel borsModel = new BorsModel
                {
                    Name = item.ChildNodes.ElementAt(3).InnerText.Replace("\n", ""),
                    NikName = item.ChildNodes.ElementAt(1).InnerText.Replace("\n", ""),
                    LastPrice = item.ChildNodes.ElementAt(9).InnerText.Replace("\n", ""),
                    Percent = item.ChildNodes.ElementAt(13).InnerText.Replace("\n", ""),
                    EndPrice = item.ChildNodes.ElementAt(17).InnerText.Replace("\n", ""),
                    Time = item.ChildNodes.ElementAt(21).InnerText.Replace("\n", "")
                };
                list.Add(borsModel);
            }
            // The list is empty, not an error, when the table exists but has no element rows.
            return Ok(list);
        }

        [HttpGet]
        public IActionResult OTCPrice()
        {
            HtmlWeb hw = new HtmlWeb();

            // Same page, parsing and cell positions as StockMarketPrice; only flow=2 in the query
            // differs.
            HtmlDocument htmlDocument = hw.Load(_config["Gateways:Shakhesban"] + "/markets/stock?flow=2");

            // Fails in the same way as the stock listing if the "table-list" element is missing.
            IEnumerable<HtmlNode> rows = htmlDocument.DocumentNode.Descendants().First(n => n.Id == "table-list").ChildNodes
                .Where((item, index) => index % 2 != 0);

            List<BorsModel> list = new List<BorsModel>();

            foreach (HtmlNode item in rows)
            {
                BorsModel borsModel = new BorsModel
                {
                    Name = item.ChildNodes.ElementAt(3).InnerText.Replace("\n", ""),
                    NikName = item.ChildNodes.ElementAt(1).InnerText.Replace("\n", ""),
                    LastPrice = item.ChildNodes.ElementAt(9).InnerText.Replace("\n", ""),
                    Percent = item.ChildNodes.ElementAt(13).InnerText.Replace("\n", ""),
                    EndPrice = item.ChildNodes.ElementAt(17).InnerText.Replace("\n", ""),
                    Time = item.ChildNodes.ElementAt(21).InnerText.Replace("\n", "")
                };
                list.Add(borsModel);
            }

            return Ok(list);
        }

        [HttpGet]
        public IActionResult CommodityExchange()
        {
            HtmlWeb hw = new HtmlWeb();

            // Reads the "/markets/all" listing with flow=100, using the same row filter and cell
            // positions as the stock listing.
            HtmlDocument htmlDocument = hw.Load(_config["Gateways:Shakhesban"] + "/markets/all?flow=100");

            IEnumerable<HtmlNode> rows = htmlDocument.DocumentNode.Descendants().First(n => n.Id == "table-list").ChildNodes
                .Where((item, index) => index % 2 != 0);

            List<BorsModel> list = new List<BorsModel>();

            foreach (HtmlNode item in rows)
            {
                BorsModel borsModel = new BorsModel
                {
                    Name = item.ChildNodes.ElementAt(3).InnerText.Replace("\n", ""),
                    NikName = item.ChildNodes.ElementAt(1).InnerText.Replace("\n", ""),
                    LastPrice = item.ChildNodes.ElementAt(9).InnerText.Replace("\n", ""),
                    Percent = item.ChildNodes.ElementAt(13).InnerText.Replace("\n", ""),
                    EndPrice = item.ChildNodes.ElementAt(17).InnerText.Replace("\n", ""),
                    Time = item.ChildNodes.ElementAt(21).InnerText.Replace("\n", "")
                };
                list.Add(borsModel);
            }
            return Ok(list);
        }

        [HttpGet]
        public IActionResult GoldPrice()
        {
            HtmlWeb hw = new HtmlWeb();
            // Builds one list from two sources on the same page: four rows from the first
            // data-tab-id='1' table, then every element row under the "tab-content-1-1" container.
            HtmlDocument doc = hw.Load(_config["Gateways:Tgju"] + "/gold-global");
            // SelectSingleNode returns null when nothing matches, so accessing ChildNodes then
            // throws a NullReferenceException.
            HtmlNodeCollection tableBody = doc.DocumentNode.SelectSingleNode("//table[@data-tab-id='1']").ChildNodes;
            // Position 3 is the fourth child node of the table; its children are the rows read
            // below.
            HtmlNodeCollection table = tableBody[3].ChildNodes;
            var list = new List<GoldModel>();
            // Reads children at positions 1 through 4 directly, without the odd-index filter used
            // elsewhere, giving exactly four entries; this requires at least five child nodes.
            for (int i = 1; i < 5; i++)
            {
                // Price is taken from cell 3 and Percent from cell 5, so the order of the
                // initializer does not match the cell order.
                var model = new GoldModel
                {
                    Name = table[i].ChildNodes.ElementAt(1).InnerText.Replace("\n", ""),
                    Percent = table[i].ChildNodes.ElementAt(5).InnerText.Replace("\n", ""),
                    Price = table[i].ChildNodes.ElementAt(3).InnerText.Replace("\n", ""),
                    Time = table[i].ChildNodes.ElementAt(11).InnerText.Replace("\n", ""),
                };
                list.Add(model);
            }
            // ElementAt(1) is the first element child of the container when it starts with a text
            // node.
            HtmlNode lastValue = doc.DocumentNode.SelectSingleNode("//div[@id='tab-content-1-1']").ChildNodes.ElementAt(1);
            // Here the odd-index filter is applied, so the count of entries depends on how many
            // rows the page has.
            var nodes = lastValue.ChildNodes[3].ChildNodes.Where((item, index) => index % 2 != 0);
            foreach (var node in nodes)
            {
                var model = new GoldModel()
                {
                    Name = node.ChildNodes.ElementAt(1).InnerText.Replace("\n", ""),
                    Percent = node.ChildNodes.ElementAt(5).InnerText.Replace("\n", ""),
                    Price = node.ChildNodes.ElementAt(3).InnerText.Replace("\n", ""),
                    Time = node.ChildNodes.ElementAt(13).InnerText.Replace("\n", ""),
                };
                list.Add(model);
            }
            return Ok(list);
        }

        [HttpGet]
        public IActionResult Commodity()
        {
            HtmlWeb hw = new HtmlWeb();
            HtmlDocument doc = hw.Load(_config["Gateways:Tgju"] + "/commodities");
            // SelectNodes returns null when nothing matches, and First then throws. First and Last
            // below take the first and last matching tables, which are the same table when only
            // one matches.
            HtmlNodeCollection tableBody = doc.DocumentNode.SelectNodes("//table[@data-tab-id='1']").First()
                 .ChildNodes;
            HtmlNodeCollection table = tableBody[3]
                 .ChildNodes;
            var list = new List<CommoditiesModel>();
            // Positions 1 through 9 give nine entries, from child nodes counted directly rather
            // than filtered.
            for (int i = 1; i < 10; i++)
            {
                var model = new CommoditiesModel()
                {
                    Name = table[i].ChildNodes.ElementAt(1).InnerText.Replace("\n", ""),
                    Percent = table[i].ChildNodes.ElementAt(5).InnerText.Replace("\n", ""),
                    Price = table[i].ChildNodes.ElementAt(3).InnerText.Replace("\n", ""),
                    Time = table[i].ChildNodes.ElementAt(11).InnerText.Replace("\n", ""),
                };
                list.Add(model);
            }
            // The last data-tab-id='1' table supplies the second part, read with the odd-index
            // filter and the same cell positions as the first part.
            HtmlNodeCollection lastValue = doc.DocumentNode.SelectNodes("//table[@data-tab-id='1']").Last()
                 .ChildNodes;
            var nodes = lastValue[3]
                 .ChildNodes.Where((item, index) => index % 2 != 0);
            foreach (var node in nodes)
            {
                var model = new CommoditiesModel()
                {
                    Name = node.ChildNodes.ElementAt(1).InnerText.Replace("\n", ""),
                    Percent = node.ChildNodes.ElementAt(5).InnerText.Replace("\n", ""),
                    Price = node.ChildNodes.ElementAt(3).InnerText.Replace("\n", ""),
                    Time = node.ChildNodes.ElementAt(11).InnerText.Replace("\n", ""),
                };
                list.Add(model);
            }
            return Ok(list);
        }

        [HttpGet]
        public IActionResult Currency()
        {
            HtmlWeb hw = new HtmlWeb();
            // Reads a fixed 18 children from both the first and the last data-tab-id='1' table, so
            // the list always holds 36 entries when it succeeds.
            HtmlDocument doc = hw.Load(_config["Gateways:Tgju"] + "/currency");
            HtmlNodeCollection tableBody = doc.DocumentNode.SelectNodes("//table[@data-tab-id='1']").First()
                 .ChildNodes;
            HtmlNodeCollection table = tableBody[3]
                 .ChildNodes;
            var list = new List<CurrencyModel>();
            // i runs from 1 to 18, so each table needs at least 19 child nodes under position 3 or
            // ElementAt and the indexer throw.
            for (var i = 1; i < 19; i++)
            {
                var model = new CurrencyModel()
                {
                    Name = table[i].ChildNodes.ElementAt(1).InnerText.Replace("\n", ""),
                    Percent = table[i].ChildNodes.ElementAt(5).InnerText.Replace("\n", ""),
                    Price = table[i].ChildNodes.ElementAt(3).InnerText.Replace("\n", ""),
                    Time = table[i].ChildNodes.ElementAt(11).InnerText.Replace("\n", ""),
                };
                list.Add(model);
            }
            // If the page has a single matching table, First and Last return the same one and the
            // same 18 entries appear twice.
            HtmlNodeCollection lastValue = doc.DocumentNode.SelectNodes("//table[@data-tab-id='1']").Last()
                 .ChildNodes;
            HtmlNodeCollection nodes = lastValue[3].ChildNodes;
            for (int i = 1; i < 19; i++)
            {
                var model = new CurrencyModel()
                {
                    Name = nodes[i].ChildNodes.ElementAt(1).InnerText.Replace("\n", ""),
                    Percent = nodes[i].ChildNodes.ElementAt(5).InnerText.Replace("\n", ""),
                    Price = nodes[i].ChildNodes.ElementAt(3).InnerText.Replace("\n", ""),
                    Time = nodes[i].ChildNodes.ElementAt(11).InnerText.Replace("\n", ""),
                };
                list.Add(model);
            }
            return Ok(list);
        }

        [HttpGet]
        public IActionResult DiffCurrency()
        {
            HtmlWeb hw = new HtmlWeb();
            // Reads two tables by id, "diff-table" and "diff-table2", both through the odd-index
            // row filter.
            HtmlDocument doc = hw.Load(_config["Gateways:Tgju"] + "/diff");
            HtmlNodeCollection tableBody = doc.DocumentNode.SelectNodes("//table[@id='diff-table']").First().ChildNodes;
            var nodes = tableBody[3].ChildNodes.Where((item, index) => index % 2 != 0);
            var list = new List<CurrencyModel>();
            foreach (var node in nodes)
            {
                var model = new CurrencyModel()
                {
                    Name = node.ChildNodes.ElementAt(1).InnerText.Replace("\n", ""),
                    Percent = node.ChildNodes.ElementAt(7).InnerText.Replace("\n", ""),
                    Price = node.ChildNodes.ElementAt(3).InnerText.Replace("\n", ""),
                    Time = node.ChildNodes.ElementAt(13).InnerText.Replace("\n", ""),
                };
                list.Add(model);
            }
            // tableBody and nodes are reassigned here. The filtered sequence is lazy, so each loop
            // enumerates the collection it was built from when the loop runs.
            tableBody = doc.DocumentNode.SelectNodes("//table[@id='diff-table2']").Last().ChildNodes;
            nodes = tableBody[3].ChildNodes.Where((item, index) => index % 2 != 0);
            foreach (var node in nodes)
            {
                var model = new CurrencyModel()
                {
                    Name = node.ChildNodes.ElementAt(1).InnerText.Replace("\n", ""),
                    Percent = node.ChildNodes.ElementAt(7).InnerText.Replace("\n", ""),
                    Price = node.ChildNodes.ElementAt(3).InnerText.Replace("\n", ""),
                    Time = node.ChildNodes.ElementAt(13).InnerText.Replace("\n", ""),
                };
                list.Add(model);
            }
            return Ok(list);
        }

        [HttpGet]
        public IActionResult Basemetal()
        {
            HtmlWeb hw = new HtmlWeb();
            HtmlDocument doc = hw.Load(_config["Gateways:Tgju"] + "/basemetal");
            // First part: exactly four entries from positions 1 through 4 of the first
            // data-tab-id='1' table.
            HtmlNodeCollection tableBody = doc.DocumentNode.SelectSingleNode("//table[@data-tab-id='1']").ChildNodes;
            HtmlNodeCollection table = tableBody[3].ChildNodes;
            var list = new List<BasemetalModel>();
            for (int i = 1; i < 5; i++)
            {
                var model = new BasemetalModel()
                {
                    Name = table[i].ChildNodes.ElementAt(1).InnerText.Replace("\n", ""),
                    Percent = table[i].ChildNodes.ElementAt(5).InnerText.Replace("\n", ""),
                    Price = table[i].ChildNodes.ElementAt(3).InnerText.Replace("\n", ""),
                    Time = table[i].ChildNodes.ElementAt(11).InnerText.Replace("\n", ""),
                };
                list.Add(model);
            }
            // Second part: four more entries from the last matching table, so a successful call
            // returns eight entries, with duplicates when there is only one such table.
            HtmlNodeCollection tableBody2 = doc.DocumentNode.SelectNodes("//table[@data-tab-id='1']").Last().ChildNodes;
            HtmlNodeCollection table2 = tableBody2[3].ChildNodes;
            for (int i = 1; i < 5; i++)
            {
                var model = new BasemetalModel()
                {
                    Name = table2[i].ChildNodes.ElementAt(1).InnerText.Replace("\n", ""),
                    Percent = table2[i].ChildNodes.ElementAt(5).InnerText.Replace("\n", ""),
                    Price = table2[i].ChildNodes.ElementAt(3).InnerText.Replace("\n", ""),
                    Time = table2[i].ChildNodes.ElementAt(11).InnerText.Replace("\n", ""),
                };
                list.Add(model);
            }
            return Ok(list);
        }

        [HttpGet]
        public IActionResult Energy()
        {
            HtmlWeb hw = new HtmlWeb();
            HtmlDocument doc = hw.Load(_config["Gateways:Tgju"] + "/Energy");
            // The XPath compares the whole class attribute as one string, so the page must use
            // exactly these class names in exactly this order; any extra or reordered class makes
            // SelectNodes return null.
            HtmlNodeCollection tableBody = doc.DocumentNode.SelectNodes("//table[@class='data-table market-table market-section-right mobile-half chart_link']").First().ChildNodes;
            // The rows are read with the same odd-index filter and cell positions as DiffCurrency
            // and returned as CurrencyModel.
            var nodes = tableBody[3].ChildNodes.Where((item, index) => index % 2 != 0);
            var list = new List<CurrencyModel>();
            foreach (var node in nodes)
            {
                var model = new CurrencyModel()
                {
                    Name = node.ChildNodes.ElementAt(1).InnerText.Replace("\n", ""),
                    Percent = node.ChildNodes.ElementAt(7).InnerText.Replace("\n", ""),
                    Price = node.ChildNodes.ElementAt(3).InnerText.Replace("\n", ""),
                    Time = node.ChildNodes.ElementAt(13).InnerText.Replace("\n", ""),
                };
                list.Add(model);
            }
            // Second part: reads the last table with id "diff-table2" from the energy page, using
            // the same cell positions as the first part.
            tableBody = doc.DocumentNode.SelectNodes("//table[@id='diff-table2']").Last().ChildNodes;
            nodes = tableBody[3].ChildNodes.Where((item, index) => index % 2 != 0);
            foreach (var node in nodes)
            {
                var model = new CurrencyModel()
                {
                    Name = node.ChildNodes.ElementAt(1).InnerText.Replace("\n", ""),
                    Percent = node.ChildNodes.ElementAt(7).InnerText.Replace("\n", ""),
                    Price = node.ChildNodes.ElementAt(3).InnerText.Replace("\n", ""),
                    Time = node.ChildNodes.ElementAt(13).InnerText.Replace("\n", ""),
                };
                list.Add(model);
            }
            return Ok(list);
        }
        [HttpGet]
        public IActionResult Mortgageloan()
        {
            HtmlWeb hw = new HtmlWeb();
            // Reads the "/markets/mortgageloan" listing through the same "table-list" lookup and
            // cell positions as the stock listing.
            HtmlDocument htmlDocument = hw.Load(_config["Gateways:Shakhesban"] + "/markets/mortgageloan");
            IEnumerable<HtmlNode> rows = htmlDocument.DocumentNode.Descendants().First(n => n.Id == "table-list").ChildNodes
                .Where((item, index) => index % 2 != 0);
            List<BorsModel> list = new List<BorsModel>();
            foreach (HtmlNode item in rows)
            {
                // The target-typed new builds the same BorsModel as in the other listing actions.
                BorsModel borsModel = new ()
                {
                    Name = item.ChildNodes.ElementAt(3).InnerText.Replace("\n", ""),
                    NikName = item.ChildNodes.ElementAt(1).InnerText.Replace("\n", ""),
                    LastPrice = item.ChildNodes.ElementAt(9).InnerText.Replace("\n", ""),
                    Percent = item.ChildNodes.ElementAt(13).InnerText.Replace("\n", ""),
                    EndPrice = item.ChildNodes.ElementAt(17).InnerText.Replace("\n", ""),
                    Time = item.ChildNodes.ElementAt(21).InnerText.Replace("\n", "")
                };
                list.Add(borsModel);
            }
            return Ok(list);
        }
    }
}
