using TelvaNor.Common.Entities.HomeWeb;
using TelvaNor.Common.ViewModels.Videos;
using System.Collections.Generic;

namespace TelvaNor.Common.ViewModels.HomeDatas
{
    /// <summary>
    /// Groups everything the web home page shows: the page's HomeData record, the common questions,
    /// the slider images and the education items.
    /// </summary>
    public class HomeViewModel
    {
        public HomeData HomeData { get; set; }
        public List<CommonQuestion> CommonQuestions { get; set; }
        public List<SliderImageWeb> Sliders { get; set; }
        public List<EducationApiModel> Educations { get; set; }
    }
}
