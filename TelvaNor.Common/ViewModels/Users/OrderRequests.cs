namespace TelvaNor.Common.ViewModels.Users
{
    /// <summary>
    /// CallBackUrl is where the buyer is sent after paying.
    /// </summary>
    public class ChargeAccountViewModel
    {
        public int PackageId { get; set; }
        public string CallBackUrl { get; set; }
    }

    public class RequestBuyEducationApiModel
    {
        public int EducationId { get; set; }
        public string DiscountCode { get; set; }
        public string CallBackUrl { get; set; }
    }
}
