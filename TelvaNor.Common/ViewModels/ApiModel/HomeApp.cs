/*
 * Holds the app's home data: one banner image record plus two lists of slider images.
 */
using TelvaNor.Common.Entities.Applications;
using System.Collections.Generic;

namespace TelvaNor.Common.ViewModels.ApiModel
{
    public class HomeApp
    {
        public HomeAppImage AppImage { get; set; }
        public List<HomeSliderImage> SliderImages { get; set; }
        public List<HomeSliderImage> TvSlider { get; set; }
    }
}
