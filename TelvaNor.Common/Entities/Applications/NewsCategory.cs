namespace TelvaNor.Common.Entities.Applications
{
    /// <summary>
    /// Slug is what the app asks news by.
    /// </summary>
    public class NewsCategory
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Slug { get; set; }
    }
}
