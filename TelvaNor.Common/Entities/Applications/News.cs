using System;

namespace TelvaNor.Common.Entities.Applications
{
    /// <summary>
    /// A news item or, with IsAnalysis, an analysis.
    /// </summary>
    public class News
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public string Content { get; set; }
        public DateTime CreatedTime { get; set; } = DateTime.Now;
        public string ImageSrc { get; set; }
        public bool IsAnalysis { get; set; }
        public string Link { get; set; }
        public int NewsCategoryId { get; set; }
        public NewsCategory NewsCategory { get; set; }
    }
}
