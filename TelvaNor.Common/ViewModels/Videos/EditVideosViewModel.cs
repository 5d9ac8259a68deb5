/*
 * Binds the admin form that edits one education video: Id picks the row, the text fields and
 * CategoryId are checked by Required attributes, and a new video or cover arrives as an IFormFile
 * upload.
 */
using Microsoft.AspNetCore.Http;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace TelvaNor.Common.ViewModels.Videos
{
    /// <summary>
    /// Edit form for an education video. Uploads are optional; VideoSrc keeps the stored name.
    /// </summary>
    public class EditVideosViewModel
    {
        public int Id { get; set; }
        public string VideoSrc { get; set; }

        /// <summary>
        /// Each Required message fills {0} with the property's DisplayName, so a blank title
        /// reports its own Persian label.
        /// </summary>
        [DisplayName("عنوان")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        public string Name { get; set; }

        [DisplayName("جزئیات")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        public string Description { get; set; }

        [DisplayName("آموزش")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        public int CategoryId { get; set; }

        [DisplayName("ویدئو")]
        public IFormFile Video { get; set; }

        [DisplayName("تصویر")]
        public IFormFile Image { get; set; }
    }
}
