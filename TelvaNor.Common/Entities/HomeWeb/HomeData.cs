namespace TelvaNor.Common.Entities.HomeWeb
{
    /// <summary>
    /// Content of the web home page; images and video are file names under Media/AcademyImage.
    /// </summary>
    public class HomeData
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string ImageTop { get; set; }
        public string TitleSec1 { get; set; }
        public string Sec1TitleItem1 { get; set; }
        public string Sec1DescriptionItem1 { get; set; }
        public string Sec1TitleItem2 { get; set; }
        public string Sec1DescriptionItem2 { get; set; }
        public string Sec1TitleItem3 { get; set; }
        public string Sec1DescriptionItem3 { get; set; }
        public string Sec1TitleItem4 { get; set; }
        public string Sec1DescriptionItem4 { get; set; }
        public string VideoSrc { get; set; }
        public string TitleSec2 { get; set; }
        public string Sec2TitleItem1 { get; set; }
        public string Sec2DescriptionItem1 { get; set; }
        public string Sec2TitleItem2 { get; set; }
        public string Sec2DescriptionItem2 { get; set; }
        public string Sec2TitleItem3 { get; set; }
        public string Sec2DescriptionItem3 { get; set; }
        public string Sec2TitleItem4 { get; set; }
        public string Sec2DescriptionItem4 { get; set; }
        public string Sec2TitleItem5 { get; set; }
        public string Sec2DescriptionItem5 { get; set; }
        public string Sec2TitleItem6 { get; set; }
        public string Sec2DescriptionItem6 { get; set; }
        public string TitleSec3 { get; set; }
        public string Sec3TitleItem1 { get; set; }
        public string Sec3DescriptionItem1 { get; set; }
        public string Sec3Image1 { get; set; }
        public string Sec3TitleItem2 { get; set; }
        public string Sec3DescriptionItem2 { get; set; }
        public string Sec3Image2 { get; set; }
        public string Sec3TitleItem3 { get; set; }
        public string Sec3DescriptionItem3 { get; set; }
        public string Sec3Image3 { get; set; }
        public string TitleSec4 { get; set; }
    }
}
