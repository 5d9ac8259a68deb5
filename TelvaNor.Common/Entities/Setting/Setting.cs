namespace TelvaNor.Common.Entities.Setting
{
    public class Setting
    {
        public int Id { get; set; }
        public bool ShowDiscount { get; set; }
    }
}
