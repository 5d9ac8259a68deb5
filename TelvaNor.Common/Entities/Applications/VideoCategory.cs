namespace TelvaNor.Common.Entities.Applications
{
    public class VideoCategory
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
