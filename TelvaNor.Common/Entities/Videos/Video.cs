namespace TelvaNor.Common.Entities.Videos
{
    /// <summary>
    /// A video of an education; CoverSrc and VideoSrc are file names under Media.
    /// </summary>
    public class Video
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public int LearnCategoryId { get; set; }
        public string CoverSrc { get; set; }
        public string VideoSrc { get; set; }
    }
}
