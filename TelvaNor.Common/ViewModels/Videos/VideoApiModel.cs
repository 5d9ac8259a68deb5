/*
 * Shapes a video for API answers, with cover image and video as strings, and pairs an education id
 * with a video id.
 */
namespace TelvaNor.Common.ViewModels.Videos
{
    public class VideoApiModel
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public int CategoryId { get; set; }
        public string CoverImageSrc { get; set; }
        public string Video { get; set; }
    }

    public class DetailVideoApiModel
    {
        public int EducationId { get; set; }
        public int VideoId { get; set; }
    }
}
