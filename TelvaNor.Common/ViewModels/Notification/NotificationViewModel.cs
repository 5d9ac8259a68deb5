namespace TelvaNor.Common.ViewModels.Notification
{
    /// <summary>
    /// CreatedDate is in the Persian calendar.
    /// </summary>
    public class NotificationViewModel
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string CreatedDate { get; set; }
    }
}
