namespace TelvaNor.Common.Entities.Applications
{
    public class PodcastCategory
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
