using System;
using TelvaNor.Common.Entities.Packages;

namespace TelvaNor.Common.Entities.Orders
{
    /// <summary>
    /// Purchase of a package; IsFinally is set once the payment is verified.
    /// </summary>
    public class UserOrder
    {
        public int Id { get; set; }
        public DateTime CreatedDate { get; set; }
        public DateTime FinishDate { get; set; }
        public bool IsFinally { get; set; }
        public int PackageId { get; set; }
        public Package Package { get; set; }
        public string TransActionId { get; set; }
        public string CallBackUrl { get; set; }
        public string UserAppId { get; set; }
    }
}
