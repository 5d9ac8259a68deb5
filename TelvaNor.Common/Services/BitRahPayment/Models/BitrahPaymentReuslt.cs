namespace TelvaNor.Common.Services.BitRahPayment.Models
{
    /// <summary>
    /// The submit call and the status call share this reply shape. Any field stays null when the
    /// reply JSON lacks that exact key.
    /// </summary>
    public class BitrahPaymentReuslt
    {
        public string token { get; set; }
        public string redirectUrl { get; set; }
        public string multiCoinRedirectUrl { get; set; }
        public string refId { get; set; }
    }
}
