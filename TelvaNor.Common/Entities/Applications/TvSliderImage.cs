namespace TelvaNor.Common.Entities.Applications
{
    /// <summary>
    /// A slide of the app; NavigateTo and Params say which screen it opens.
    /// </summary>
    public class TvSliderImage
    {
        public int Id { get; set; }
        public string Image { get; set; }
        public string NavigateTo { get; set; }
        public string Params { get; set; }
    }
}
