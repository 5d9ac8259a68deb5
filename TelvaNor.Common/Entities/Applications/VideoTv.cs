namespace TelvaNor.Common.Entities.Applications
{
    public class VideoTv
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string Image { get; set; }
        public string VideoSrc { get; set; }
        public int VideoCategoryId { get; set; }
        public VideoCategory VideoCategory { get; set; }
    }
}
