using Microsoft.AspNetCore.Http;
using System.ComponentModel.DataAnnotations;

namespace TelvaNor.Common.ViewModels.App
{
    /// <summary>
    /// Pairs each banner's stored name (BannerImageTop and BannerImageBottom) with an optional
    /// replacement upload (ImageTop and ImageBottom). None of the fields carries a validation
    /// attribute.
    /// </summary>
    public class HomeAppImageViewModel
    {
        public int Id { get; set; }
        public string BannerImageTop { get; set; }
        public IFormFile ImageTop { get; set; }
        public string BannerImageBottom { get; set; }
        public IFormFile ImageBottom { get; set; }
    }
}
