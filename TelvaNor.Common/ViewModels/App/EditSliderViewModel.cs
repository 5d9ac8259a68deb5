using Microsoft.AspNetCore.Http;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace TelvaNor.Common.ViewModels.App
{
    /// <summary>
    /// Edit form for a slider: the Id, the current image name in ImageSrc, and an optional new
    /// Image. NavigateTo and Params are required, as in the add form.
    /// </summary>
    public class EditSliderViewModel
    {
        public int Id { get; set; }

        public string ImageSrc { get; set; }
        [DisplayName("تصویر")]
        public IFormFile Image { get; set; }


        [DisplayName("صفحه")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        public string NavigateTo { get; set; }


        [DisplayName("پارامتر ها")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        public string Params { get; set; }
    }
}
