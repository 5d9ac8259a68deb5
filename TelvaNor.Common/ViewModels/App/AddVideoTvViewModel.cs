/*
 * Form input for adding a video: a title, description, video upload, image upload and category.
 * All of them are required, so a post without either file fails validation.
 */
using Microsoft.AspNetCore.Http;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace TelvaNor.Common.ViewModels.App
{
    public class AddVideoTvViewModel
    {
        /// <summary>
        /// Id has no attributes and keeps its default of 0 unless the form supplies a value.
        /// </summary>
        public int Id { get; set; }

        [DisplayName("عنوات")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        public string Title { get; set; }

        [DisplayName("جزئیات")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        public string Description { get; set; }

        [DisplayName("ویدئو")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        public IFormFile File { get; set; }


        [DisplayName("تصویر")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        public IFormFile Image { get; set; }

        /// <summary>
        /// Required cannot fail on this int, because a missing category binds to 0.
        /// </summary>
        [DisplayName("دسته بندی")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        public int VideoCategoryId { get; set; }

    }
}
