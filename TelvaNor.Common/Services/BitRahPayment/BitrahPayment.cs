/*
 * Calls the Bitrah payment gateway to submit an order and to query an order's status, and each
 * call carries a bearer token. Both public methods first call GetToken. GetToken returns the token
 * from the shared IMemoryCache under the key "token", or on a miss logs in and caches the new
 * token. Every request uses a fresh client from IHttpClientFactory and sends a fa-IR Language
 * header. Each one posts JSON to a path appended to the Gateways:Bitrah base URL, and the reply
 * body is deserialized into BitrahPaymentReuslt.
 */
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json.Linq;
using TelvaNor.Common.Services.BitRahPayment.Models;
using System;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using System.Threading.Tasks;

namespace TelvaNor.Common.Services.BitRahPayment
{
    public class BitrahPayment : IBitrahPayment
    {
        private readonly IHttpClientFactory _httpClient;
        private readonly IMemoryCache _memoryCache;
        private readonly string _baseUrl;
        private const string MerchantId = "YOUR_BITRAH_MERCHANT_ID";
        public BitrahPayment(IHttpClientFactory httpClient, IMemoryCache memoryCache, IConfiguration config)
        {
            _httpClient = httpClient;
            _memoryCache = memoryCache;
            // The base URL is read once here. If the key is missing, the value is null and each
            // URL becomes the bare path, because null concatenates as empty.
            _baseUrl = config["Gateways:Bitrah"];
        }

        public async Task<BitrahPaymentReuslt> PaymentRequest(BitrahPaymentRequest request)
        {
            var client = _httpClient.CreateClient();
            var token = await GetToken();
            // This overwrites whatever merchantId the caller set, and it changes the caller's
            // request object in place.
            request.merchantId = MerchantId;
            client.DefaultRequestHeaders.Add("Authorization", $"bearer {token}");
            client.DefaultRequestHeaders.Add("Language", "fa-IR");
            string url = _baseUrl + "/api/v1/order/submit/wr";
            // PostAsJsonAsync serializes with web defaults, which use camelCase naming, so the
            // Coin property is sent as coin.
            var httpResponseMessage = await client.PostAsJsonAsync(url, request);
            var result = await httpResponseMessage.Content.ReadAsStringAsync();
            // Deserialize without options matches names case-sensitively. Only keys spelled
            // exactly like the properties are filled, and a non-success reply is still parsed this
            // way.
            return JsonSerializer.Deserialize<BitrahPaymentReuslt>(result);
        }

        public async Task<BitrahPaymentReuslt> PaymentVerify(string refId)
        {
            var client = _httpClient.CreateClient();
            var token = await GetToken();
            client.DefaultRequestHeaders.Add("Authorization", $"bearer {token}");
            client.DefaultRequestHeaders.Add("Language", "fa-IR");
            string url = _baseUrl + "/api/v1/order/status/rd";
            var httpResponseMessage = await client.PostAsJsonAsync(url, new { merchantId = MerchantId, refId = refId });
            var result = await httpResponseMessage.Content.ReadAsStringAsync();
            return JsonSerializer.Deserialize<BitrahPaymentReuslt>(result);
        }



        private async Task<string> GetToken()
        {
            var token = _memoryCache.Get("token");
            if (token != null)
            {
                return token.ToString();
            }
            var newToken = await GetNewTokenFromApi();
            // The expiry is absolute, ten hours from now. The entry is dropped at that point
            // however often it was read.
            _memoryCache.Set("token", newToken, DateTimeOffset.Now.AddHours(10.0));
            return newToken;
        }

        private async Task<string> GetNewTokenFromApi()
        {
            var client = _httpClient.CreateClient();
            client.DefaultRequestHeaders.Add("Language", "fa-IR");
            string url = _baseUrl + "/api/v1/authentication/login";

            var httpResponseMessage = await client.PostAsJsonAsync(url, new { username = "YOUR_BITRAH_USERNAME", password = "YOUR_BITRAH_PASSWORD" });
            var result = await httpResponseMessage.Content.ReadAsStringAsync();
            var objResult = JObject.Parse(result);
            // The reply must look like {"data":{"token":...}}. If data is absent, the indexer
            // yields null and indexing it throws NullReferenceException.
            return objResult["data"]["token"].ToString();
        }

    }
}
