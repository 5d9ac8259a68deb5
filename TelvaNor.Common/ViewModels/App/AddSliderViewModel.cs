using Microsoft.AspNetCore.Http;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace TelvaNor.Common.ViewModels.App
{
    /// <summary>
    /// Form input for a new slider: an image upload plus NavigateTo and Params strings. All three
    /// are required, and each error message is built from the field's DisplayName.
    /// </summary>
    public class AddSliderViewModel
    {
        [DisplayName("تصویر")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        public IFormFile Image { get; set; }


        [DisplayName("صفحه")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        public string NavigateTo { get; set; }


        [DisplayName("پارامتر ها")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        public string Params { get; set; }


    }
}
