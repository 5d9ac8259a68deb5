using TelvaNor.Common.Entities.User;

namespace TelvaNor.Common.Entities.Orders
{
    /// <summary>
    /// A discount code; once used it is inactive and UserId names who used it.
    /// </summary>
    public class Discount
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public long DiscountPrice { get; set; }
        public bool IsActive { get; set; }
        public string UserId { get; set; }
        public UserApp User { get; set; }
    }
}
