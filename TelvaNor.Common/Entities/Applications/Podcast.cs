namespace TelvaNor.Common.Entities.Applications
{
    public class Podcast
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string Image { get; set; }
        public string FileSrc { get; set; }
        public int PodCastCategoryId { get; set; }
    }
}
