using System;

namespace TelvaNor.Common.Entities.Orders
{
    /// <summary>
    /// Purchase of an education, with the discount code given when it was ordered.
    /// </summary>
    public class VideoOrder
    {
        public int Id { get; set; }
        public DateTime CreatedDate { get; set; }
        public bool IsFinally { get; set; }
        public int LearnCategoryId { get; set; }
        public string TransActionId { get; set; }
        public string CallBackUrl { get; set; }
        public string DiscountCode { get; set; }
        public string UserAppId { get; set; }
    }
}
