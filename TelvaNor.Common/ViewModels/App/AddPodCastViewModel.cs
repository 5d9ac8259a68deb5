/*
 * Form input for adding a podcast: a title, description, audio file, cover image and category.
 * Every field is Required, and each error message inserts the field's DisplayName at {0}.
 */
using Microsoft.AspNetCore.Http;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace TelvaNor.Common.ViewModels.App
{
    public class AddPodCastViewModel
    {

        [DisplayName("عنوات")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        public string Title { get; set; }

        [DisplayName("جزئیات")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        public string Description { get; set; }

        /// <summary>
        /// A missing upload binds as null, so Required rejects a form sent without the file.
        /// </summary>
        [DisplayName("پادکست")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        public IFormFile File { get; set; }


        [DisplayName("تصویر")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        public IFormFile Image { get; set; }


        /// <summary>
        /// Required on a non-nullable int cannot fail, because an absent value binds to 0 and
        /// passes validation.
        /// </summary>
        [DisplayName("دسته بندی")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        public int PodCastCategoryId { get; set; }

    }
}
