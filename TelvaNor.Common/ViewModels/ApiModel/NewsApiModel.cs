using TelvaNor.Common.Entities.Applications;

namespace TelvaNor.Common.ViewModels.ApiModel
{
    /// <summary>
    /// CreatedTime is in the Persian calendar; ImageSrc is a full address.
    /// </summary>
    public class NewsApiModel
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public string Content { get; set; }
        public string CreatedTime { get; set; }
        public string ImageSrc { get; set; }
        public bool IsAnalysis { get; set; }
        public string Link { get; set; }
        public int NewsCategoryId { get; set; }
        public NewsCategory NewsCategory { get; set; }
    }
}
