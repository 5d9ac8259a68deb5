using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace TelvaNor.Common.ViewModels.Employee
{
    /// <summary>
    /// Form input for creating an employee: name, family name, email, password and confirmation.
    /// The first four are required, and the email must also be well formed.
    /// </summary>
    public class EmployeeViewModel
    {
        [DisplayName("نام")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        public string Name { get; set; }

        [DisplayName("نام خانوادگی")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        public string Family { get; set; }


        /// <summary>
        /// EmailAddress lets null through, so only Required catches an empty value, while
        /// EmailAddress rejects malformed text.
        /// </summary>
        [DisplayName("ایمیل")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        [EmailAddress(ErrorMessage = "ایمیل وارد شده معتبر نمی باشد")]
        public string Email { get; set; }


        /// <summary>
        /// DataType.Password affects only how the field is rendered, not how it is validated.
        /// </summary>
        [DataType(DataType.Password)]
        [DisplayName("کلمه عبور")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        public string Password { get; set; }

        /// <summary>
        /// ConfirmPassword has no Required attribute. Compare alone rejects any value, null
        /// included, that differs from Password.
        /// </summary>
        [DataType(DataType.Password)]
        [Compare("Password", ErrorMessage = "تکرار کلمه عبور با کلمه عبور یکسان نمی باشد")]
        public string ConfirmPassword { get; set; }

    }
}
