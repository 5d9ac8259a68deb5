namespace TelvaNor.Common.Entities.Applications
{
    public class HomeAppImage
    {
        public int Id { get; set; }
        public string BannerImageTop { get; set; }
        public string BannerImageBottom { get; set; }
    }
}
