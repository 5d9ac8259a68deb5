using Microsoft.AspNetCore.Http;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace TelvaNor.Common.ViewModels.App
{
    /// <summary>
    /// Edit form for a podcast. Unlike the add form, File and Image are optional. FileSrc and
    /// ImageSrc carry the current stored names next to the optional replacement uploads.
    /// </summary>
    public class EditPodCastViewModel
    {

        public int Id { get; set; }

        [DisplayName("عنوات")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        public string Title { get; set; }

        [DisplayName("جزئیات")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        public string Description { get; set; }

        /// <summary>
        /// With no Required attribute here, an edit that leaves the podcast file empty still
        /// validates.
        /// </summary>
        [DisplayName("پادکست")]
        public IFormFile File { get; set; }
        public string FileSrc { get; set; }


        [DisplayName("تصویر")]
        public IFormFile Image { get; set; }
        public string ImageSrc { get; set; }


        [DisplayName("دسته بندی")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        public int PodCastCategoryId { get; set; }
    }
}
