using Microsoft.AspNetCore.Http;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace TelvaNor.Common.ViewModels.HomeDatas
{
    /// <summary>
    /// Edit form for the web home page content. It has a required page title and description, an
    /// optional top image, and four sections. Section one has a heading and four title and
    /// description pairs. Section two has a heading and six pairs. Section three has a heading and
    /// three pairs, each with an optional image. Section four has only a heading. Every text field
    /// is Required, and every upload is optional.
    /// </summary>
    public class HomeDataViewModel
    {
        /// <summary>
        /// Id carries no attributes, so a missing value binds to 0.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Many fields share the same DisplayName text, so their validation messages read alike.
        /// Only the field a message is attached to tells them apart.
        /// </summary>
        [DisplayName("عنوان")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        public string Title { get; set; }

        [DisplayName("جزئیات")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        public string Description { get; set; }

        /// <summary>
        /// This is an upload rather than a stored path. A null value passes because the field has
        /// no Required attribute.
        /// </summary>
        [DisplayName("تصویر")]
        public IFormFile ImageTop { get; set; }

        /// <summary>
        /// Section one begins here with its heading, followed by four item pairs numbered 1 to 4.
        /// </summary>
        [DisplayName("عنوان")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        public string TitleSec1 { get; set; }

        [DisplayName("عنوان")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        public string Sec1TitleItem1 { get; set; }

        [DisplayName("جزئیات")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        public string Sec1DescriptionItem1 { get; set; }

        [DisplayName("عنوان")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        public string Sec1TitleItem2 { get; set; }

        [DisplayName("جزئیات")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        public string Sec1DescriptionItem2 { get; set; }

        [DisplayName("عنوان")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        public string Sec1TitleItem3 { get; set; }

        [DisplayName("جزئیات")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        public string Sec1DescriptionItem3 { get; set; }

        [DisplayName("عنوان")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        public string Sec1TitleItem4 { get; set; }

        [DisplayName("جزئیات")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        public string Sec1DescriptionItem4 { get; set; }

        /// <summary>
        /// Despite the Src suffix, this is an IFormFile upload. It is optional and sits between
        /// section one and section two.
        /// </summary>
        [DisplayName("ویدئو")]
        public IFormFile VideoSrc { get; set; }


        /// <summary>
        /// Section two begins here with its heading, followed by six item pairs numbered 1 to 6.
        /// </summary>
        [DisplayName("عنوان")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        public string TitleSec2 { get; set; }

        [DisplayName("عنوان")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        public string Sec2TitleItem1 { get; set; }

        [DisplayName("جزئیات")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        public string Sec2DescriptionItem1 { get; set; }

        [DisplayName("عنوان")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        public string Sec2TitleItem2 { get; set; }

        [DisplayName("جزئیات")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        public string Sec2DescriptionItem2 { get; set; }

        [DisplayName("عنوان")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        public string Sec2TitleItem3 { get; set; }

        [DisplayName("جزئیات")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        public string Sec2DescriptionItem3 { get; set; }

        [DisplayName("عنوان")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        public string Sec2TitleItem4 { get; set; }

        [DisplayName("جزئیات")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        public string Sec2DescriptionItem4 { get; set; }

        [DisplayName("عنوان")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        public string Sec2TitleItem5 { get; set; }

        [DisplayName("جزئیات")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        public string Sec2DescriptionItem5 { get; set; }

        [DisplayName("عنوان")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        public string Sec2TitleItem6 { get; set; }

        [DisplayName("جزئیات")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        public string Sec2DescriptionItem6 { get; set; }

        /// <summary>
        /// Section three begins here with its heading, followed by three items that each add an
        /// image upload.
        /// </summary>
        [DisplayName("عنوان")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        public string TitleSec3 { get; set; }

        [DisplayName("عنوان")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        public string Sec3TitleItem1 { get; set; }

        [DisplayName("جزئیات")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        public string Sec3DescriptionItem1 { get; set; }

        /// <summary>
        /// Each section-three image is optional, while the title and description beside it are
        /// still required.
        /// </summary>
        [DisplayName("تصویر")]
        public IFormFile Sec3Image1 { get; set; }

        [DisplayName("عنوان")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        public string Sec3TitleItem2 { get; set; }

        [DisplayName("جزئیات")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        public string Sec3DescriptionItem2 { get; set; }

        [DisplayName("تصویر")]
        public IFormFile Sec3Image2 { get; set; }

        [DisplayName("عنوان")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        public string Sec3TitleItem3 { get; set; }

        [DisplayName("جزئیات")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        public string Sec3DescriptionItem3 { get; set; }

        [DisplayName("تصویر")]
        public IFormFile Sec3Image3 { get; set; }


        /// <summary>
        /// Section four has only this required heading, with no items or uploads.
        /// </summary>
        [DisplayName("عنوان")]
        [Required(ErrorMessage = "لطفا {0} را وارد کنید")]
        public string TitleSec4 { get; set; }

    }
}
