using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace TelvaNor.Common.ViewModels
{
    /// <summary>
    /// Makes Count new codes, each worth Price.
    /// </summary>
    public class CreateDiscount
    {
        [DisplayName("تعداد")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        public int Count { get; set; }

        [DisplayName("مبلغ تخفیف")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        public long Price { get; set; }
    }
}
