using System;
using Microsoft.AspNetCore.Identity;

namespace TelvaNor.Common.Entities.User
{
    /// <summary>
    /// App and staff account. LoginCode holds the last SMS or email code until it is used.
    /// </summary>
    public class UserApp : IdentityUser
    {
        public string Name { get; set; }
        public string Family { get; set; }
        public string LoginCode { get; set; }
        public DateTime ExpireLoginCode { get; set; }
        public DateTime? ExpireActivationTime { get; set; }
        public bool IsActive { get; set; }
        public Notification.NotificationToken NotificationToken { get; set; }
    }
}
