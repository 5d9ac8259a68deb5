namespace TelvaNor.Common.Services.BitRahPayment.Models
{
    /// <summary>
    /// Carries a webhook payload: coin, value, status, orderId, refId and merchantId.
    /// </summary>
    public class BitrahWebHookVerifyRequest
    {
        public string coin { get; set; }
        /// <summary>
        /// The amount here is an int, while the request's rialValue is a long.
        /// </summary>
        public int value { get; set; }
        public string status { get; set; }
        public string orderId { get; set; }
        public string refId { get; set; }
        public string merchantId { get; set; }
    }

    /// <summary>
    /// Holds just the orderId and refId pair.
    /// </summary>
    public class BitrahWebHookVerifyResult
    {
        public string orderId { get; set; }
        public string refId { get; set; }

    }
}
