using Microsoft.AspNetCore.Http;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace TelvaNor.Common.ViewModels.App
{
    /// <summary>
    /// Edit form for a video. Title, description and category are required, while File and Image
    /// are optional. VideoSrc and ImageSrc hold the current stored names so that either file can be
    /// left unchanged.
    /// </summary>
    public class EditVideoTvViewModel
    {
        public int Id { get; set; }
        [DisplayName("عنوات")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        public string Title { get; set; }

        [DisplayName("جزئیات")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        public string Description { get; set; }

        [DisplayName("ویدئو")]
        public IFormFile File { get; set; }


        [DisplayName("تصویر")]
        public IFormFile Image { get; set; }

        /// <summary>
        /// Required cannot fail on this int, because a missing category binds to 0.
        /// </summary>
        [DisplayName("دسته بندی")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        public int VideoCategoryId { get; set; }

        public string VideoSrc { get; set; }
        public string ImageSrc { get; set; }

    }
}
