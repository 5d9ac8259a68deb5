using TelvaNor.Common.Entities.User;

namespace TelvaNor.Common.Entities.Notification
{
    /// <summary>
    /// Expo push token of a device; UserAppId keys its one-to-one with UserApp.NotificationToken.
    /// </summary>
    public class NotificationToken
    {
        public int Id { get; set; }
        public string PushToken { get; set; }
        public string UserAppId { get; set; }
        public UserApp UserApp { get; set; }
    }
}
