using System.ComponentModel.DataAnnotations;
using TelvaNor.Common.Entities.User;

namespace TelvaNor.Common.Entities.Bugs
{
    /// <summary>
    /// A problem reported from the app by a signed-in user.
    /// </summary>
    public class BugReport
    {
        public int Id { get; set; }
        public string UserAppId { get; set; }
        public UserApp UserApp { get; set; }

        [Required]
        public string Description { get; set; }
    }
}
