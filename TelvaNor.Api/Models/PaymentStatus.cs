namespace TelvaNor.Api.Models
{
    /// <summary>
    /// Result page of a payment callback: Url leads the buyer back to the app.
    /// </summary>
    public class PaymentStatus
    {
        public bool Status { get; set; }
        public string Url { get; set; }
    }
}
