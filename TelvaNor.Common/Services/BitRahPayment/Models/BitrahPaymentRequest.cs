namespace TelvaNor.Common.Services.BitRahPayment.Models
{
    /// <summary>
    /// Holds the order body posted to the submit endpoint. BitrahPayment.PaymentRequest replaces
    /// merchantId, and rialValue is a 64-bit amount.
    /// </summary>
    public class BitrahPaymentRequest
    {
        public string merchantId { get; set; }
        public string orderId { get; set; }
        public long rialValue { get; set; }
        public string callbackUrl { get; set; }
        public string webhookUrl { get; set; }
        public string Coin { get; set; }

    }
}
