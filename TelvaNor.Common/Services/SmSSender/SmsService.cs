/*
 * Sends SMS through two gateway endpoints. A free-text send goes to Gateways:IpPanel plus
 * /api/select, with the username and password in the body. Three template sends go to the
 * Gateways:IpPanelRest pattern URL with an AccessKey Authorization header. The verify and discount
 * template codes are fixed, while SendPatternWelcome takes its code from the caller. Each call
 * builds a fresh client and writes the raw reply to the console. Nothing is returned or checked,
 * so failures show only as console output or as thrown HTTP exceptions.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Net.Http;
using System.Net.Http.Json;
using Microsoft.Extensions.Configuration;

namespace TelvaNor.Common.Services.SmSSender
{
    public class SmsService : ISmsService
    {
        private readonly IHttpClientFactory _client;
        private readonly IConfiguration _config;
        private readonly string _baseUrl;
        /// <summary>
        /// This sender number is used only by the template sends. SendMessage uses its own from
        /// number.
        /// </summary>
        private readonly string _phoneNumber = "+985000000000";
        public SmsService(IHttpClientFactory client, IConfiguration config)
        {
            _client = client;
            _config = config;
            // The pattern URL is built once here. A missing key leaves only the path.
            _baseUrl = config["Gateways:IpPanelRest"] + "/v1/messages/patterns/send";
        }

        public async Task SendMessage(string phone, string text)
        {
            var client = _client.CreateClient();
            // The to field is serialized as a one-element JSON array holding phone.
            var request = new
            {
                op = "send",
                uname = "YOUR_SMS_USERNAME",
                pass = "YOUR_SMS_PASSWORD",
                message = text,
                from = "+983000000000",
                to = new string[] { phone }
            };
            string url = _config["Gateways:IpPanel"] + "/api/select";
            var httpResponseMessage = await client.PostAsJsonAsync(url, request);
            var result = await httpResponseMessage.Content.ReadAsStringAsync();
            // The reply is printed and dropped, and the HTTP status is never inspected.
            System.Console.WriteLine(result);

        }

        public async Task SendPattern(string phone, string text)
        {
            var client = _client.CreateClient();
            // TryAddWithoutValidation passes the AccessKey value through as written. The client is
            // fresh, so there is no earlier Authorization header to clash with.
            client.DefaultRequestHeaders.TryAddWithoutValidation("Authorization", "AccessKey YOUR_SMS_ACCESS_KEY");
            // PostAsJsonAsync uses web-default camelCase naming, so the nested template variable
            // VerifyCode is sent as verifyCode.
            var request = new
            {
                code = "YOUR_VERIFY_PATTERN_CODE",
                sender = _phoneNumber,
                recipient = phone,
                variable = new
                {
                    VerifyCode = text
                }
            };
            var httpResponseMessage = await client.PostAsJsonAsync(_baseUrl, request);
            var result = await httpResponseMessage.Content.ReadAsStringAsync();
            System.Console.WriteLine(result);
        }
        public async Task SendDiscountCode(string phone, string text)
        {
            var client = _client.CreateClient();
            client.DefaultRequestHeaders.TryAddWithoutValidation("Authorization", "AccessKey YOUR_SMS_ACCESS_KEY");
            // The body matches SendPattern except for the discount template code and the variable
            // name, which is sent as discountCode.
            var request = new
            {
                code = "YOUR_DISCOUNT_PATTERN_CODE",
                sender = _phoneNumber,
                recipient = phone,
                variable = new
                {
                    DiscountCode = text
                }
            };
            var httpResponseMessage = await client.PostAsJsonAsync(_baseUrl, request);
            var result = await httpResponseMessage.Content.ReadAsStringAsync();
            System.Console.WriteLine(result);
        }

        public async Task SendPatternWelcome(string phone, string text, string pattern)
        {
            var client = _client.CreateClient();
            client.DefaultRequestHeaders.TryAddWithoutValidation("Authorization", "AccessKey YOUR_SMS_ACCESS_KEY");
            // The caller's pattern receives text in the discountCode variable, because the
            // anonymous property is named DiscountCode.
            var request = new
            {
                code = pattern,
                sender = _phoneNumber,
                recipient = phone,
                variable = new
                {
                    DiscountCode = text
                }
            };
            var httpResponseMessage = await client.PostAsJsonAsync(_baseUrl, request);
            var result = await httpResponseMessage.Content.ReadAsStringAsync();
            System.Console.WriteLine(result);
        }

    }
}
