using Microsoft.AspNetCore.Http;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace TelvaNor.Common.ViewModels.Signals
{
    /// <summary>
    /// Signal form. Only the title is required: staff may leave any level empty.
    /// </summary>
    public class AddNewSignalsViewModel
    {
        [DisplayName("عنوان")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        public string Title { get; set; }

        [DisplayName("جزئیات")]
        public string Description { get; set; }

        [DisplayName("نوع سیگنال")]
        public string SignalType { get; set; }

        [DisplayName("وضعیت")]
        public string Status { get; set; }

        [DisplayName("مقدار مجاز")]
        public string AllowedAmount { get; set; }

        [DisplayName("اهرم")]
        public string Lever { get; set; }

        [DisplayName("ورود 1")]
        public double? Entry1 { get; set; }

        [DisplayName("درصد ورود 1")]
        public double? Entry1Percent { get; set; }

        [DisplayName("ورود 2")]
        public double? Entry2 { get; set; }

        [DisplayName("درصد ورود 2")]
        public double? Entry2Percent { get; set; }

        [DisplayName("ورود 3")]
        public double? Entry3 { get; set; }

        [DisplayName("درصد ورود 3")]
        public double? Entry3Percent { get; set; }

        [DisplayName("حد ضرر")]
        public double? StopLoss { get; set; }

        [DisplayName("هدف 1")]
        public double? Target1 { get; set; }

        [DisplayName("هدف 2")]
        public double? Target2 { get; set; }

        [DisplayName("هدف 3")]
        public double? Target3 { get; set; }

        [DisplayName("هدف 4")]
        public double? Target4 { get; set; }

        [DisplayName("هدف 5")]
        public double? Target5 { get; set; }

        [DisplayName("هدف 6")]
        public double? Target6 { get; set; }

        [DisplayName("نقطه فعلی")]
        public double? CurrentPoint { get; set; }

        [DisplayName("تصویر")]
        public IFormFile ImageSrc { get; set; }
    }

    /// <summary>
    /// Image is the stored file name; a new upload in ImageSrc replaces it.
    /// </summary>
    public class EditNewSignalsViewModel : AddNewSignalsViewModel
    {
        public int Id { get; set; }
        public string Image { get; set; }
    }
}
