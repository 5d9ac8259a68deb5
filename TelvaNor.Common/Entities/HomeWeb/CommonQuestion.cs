namespace TelvaNor.Common.Entities.HomeWeb
{
    public class CommonQuestion
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
    }
}
