using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace TelvaNor.Common.ViewModels.Users
{
    /// <summary>
    /// Profile form; with Password (the current one) and ConfirmPassword (the new one) the password changes too.
    /// </summary>
    public class UpdateProfileViewModel
    {
        [DisplayName("نام")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        public string Name { get; set; }

        [DisplayName("نام خانوادگی")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        public string Family { get; set; }

        [DisplayName("ایمیل")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        public string Email { get; set; }

        [DisplayName("شماره موبایل")]
        public string PhoneNumber { get; set; }

        [DisplayName("کلمه عبور")]
        public string Password { get; set; }

        [DisplayName("کلمه عبور جدید")]
        public string ConfirmPassword { get; set; }
    }
}
