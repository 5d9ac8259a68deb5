namespace TelvaNor.Common.Entities.HomeWeb
{
    public class SliderImageWeb
    {
        public int Id { get; set; }
        public string Image { get; set; }
    }
}
