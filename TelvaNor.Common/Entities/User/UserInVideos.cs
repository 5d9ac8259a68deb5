using TelvaNor.Common.Entities.LearnCategories;

namespace TelvaNor.Common.Entities.User
{
    /// <summary>
    /// Grants a user access to the videos of one education.
    /// </summary>
    public class UserInVideos
    {
        public int Id { get; set; }
        public string UserId { get; set; }
        public int LearnCategoryId { get; set; }
        public LearnCategory LearnCategory { get; set; }
    }
}
