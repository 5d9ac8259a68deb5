/*
 * Exposes read-only JSON endpoints for the client app: home sliders and banners, podcast and video
 * categories, notifications, videos, podcasts and paged news. Each action queries the injected
 * DataBaseContext directly and projects the rows into response models. Stored file names become
 * absolute media URLs built from the current request's scheme and host, under a separate /Media
 * folder for each kind of content. No state is kept between calls apart from the context.
 */
using System.Linq;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using TelvaNor.Api.Data;
using TelvaNor.Common;
using TelvaNor.Common.Dto;
using TelvaNor.Common.Entities.Applications;
using TelvaNor.Common.ViewModels.ApiModel;

namespace TelvaNor.Api.Controllers.Api
{
    [Route("/api/[controller]/[action]")]
    [ApiController]
    public class PublicApiController : Controller
    {
        private readonly DataBaseContext _context;

        public PublicApiController(DataBaseContext context)
        {
            _context = context;
        }

        [HttpGet]
        public IActionResult Home()
        {
            // Three independent queries fill the model. The TV slider reuses HomeSliderImage and
            // the same /Media/Slider folder as the home slider. The banner query uses
            // FirstOrDefault, so AppImage is null when the table is empty and only the first row
            // is used.
            var model = new HomeApp()
            {
                SliderImages = _context.HomeSliderImages
                    .Select(c => new HomeSliderImage()
                    {
                        Id = c.Id,
                        Image = Request.Scheme + "://" + Request.Host + "/Media/Slider/" + c.Image,
                        NavigateTo = c.NavigateTo,
                        Params = c.Params
                    }).ToList(),
                AppImage = _context.HomeAppImages.Select(c => new HomeAppImage()
                {
                    BannerImageBottom =
                        Request.Scheme + "://" + Request.Host + "/Media/AppBanner/" + c.BannerImageBottom,
                    BannerImageTop = Request.Scheme + "://" + Request.Host + "/Media/AppBanner/" + c.BannerImageTop
                }).FirstOrDefault(),
                TvSlider = _context.TvSliderImages
                    .Select(c => new HomeSliderImage()
                    {
                        Id = c.Id,
                        Image = Request.Scheme + "://" + Request.Host + "/Media/Slider/" + c.Image,
                        NavigateTo = c.NavigateTo,
                        Params = c.Params
                    }).ToList()
            };

            return Ok(model);
        }

        [HttpGet]
        public IActionResult PodCastCategory()
        {
            // Returns the category entities as stored, with no projection or ordering.
            var podCast = _context.PodcastCategories.ToList();

            return Ok(podCast);
        }


        [HttpGet]
        public IActionResult VideoTvCategory()
        {
            var videoCategories = _context.VideoCategories.ToList();

            return Ok(videoCategories);
        }
        [HttpGet]
        public IActionResult Notifications()
        {
            // Sends the oldest notification first, and each CreatedDate is formatted by
            // ShamsiDate.ToShamsi before it is returned.
            return Ok(_context.Notifications.OrderBy(c => c.CreatedDate).Select(c =>
                new Common.ViewModels.Notification.NotificationViewModel()

                {
                    CreatedDate = ShamsiDate.ToShamsi(c.CreatedDate),
                    Id = c.Id,
                    Description = c.Description,
                    Title = c.Title
                }).ToList());
        }

        [HttpGet]
        public IActionResult GetAllVideoTv()
        {
            // The cover image and the video file become absolute URLs in separate folders: a
            // stored Image of a.jpg is served under /Media/VideoTvCoverImages/, and VideoSrc is
            // served under /Media/VideoTv/.
            return Ok(_context.VideoTvs.Select(c => new VideoTv()
            {
                Description = c.Description,
                Image = Request.Scheme + "://" + Request.Host + "/Media/VideoTvCoverImages/" + c.Image,
                Title = c.Title,
                Id = c.Id,
                VideoCategoryId = c.VideoCategoryId,
                VideoSrc = Request.Scheme + "://" + Request.Host + "/Media/VideoTv/" + c.VideoSrc
            }).ToList());
        }

        [HttpGet]
        public IActionResult GetAllPodcast()
        {
            // Follows the same pattern as GetAllVideoTv, with covers under
            // /Media/PodcastCoverImages/ and files under /Media/Podcast/.
            return Ok(_context.Podcasts.Select(c => new Podcast()
            {
                Description = c.Description,
                Image = Request.Scheme + "://" + Request.Host + "/Media/PodcastCoverImages/" + c.Image,
                Title = c.Title,
                Id = c.Id,
                PodCastCategoryId = c.PodCastCategoryId,
                FileSrc = Request.Scheme + "://" + Request.Host + "/Media/Podcast/" + c.FileSrc
            }).ToList());
        }

        /// <summary>
        /// type is a category slug matched case-insensitively, and a null or empty type applies no
        /// category filter. The isAnalysis filter is always applied, so a call with defaults
        /// returns only non-analysis news, and analysis items need isAnalysis=true.
        /// </summary>
        [HttpGet]
        public IActionResult GetNews(string type=null, int page = 1, bool isAnalysis = false)
        {
            var news = _context.News.Include(c=>c.NewsCategory).AsQueryable();
            if (!string.IsNullOrEmpty(type))
            {
                news = news.Where(c => c.NewsCategory.Slug.ToLower() == type.ToLower());
            }

    
            news = news.Where(c => c.IsAnalysis == isAnalysis);
            // AsEnumerable switches to in-memory LINQ, so every matching row is loaded and
            // projected before ToPaged gets the page number and a page size of 15. Its out
            // rowCount fills RowsCount.
            return Ok(new ListPageDto<NewsApiModel>()
            {
                CurrentPage = page,

                Data = news.Select(c => new NewsApiModel()
                {
                    Content = c.Content,
                    CreatedTime = ShamsiDate.ToShamsi(c.CreatedTime, hour: true),
                    Id = c.Id,
                    ImageSrc = Request.Scheme + "://" + Request.Host + "/Media/News/" + c.ImageSrc,
                    IsAnalysis = c.IsAnalysis,
                    Link = c.Link,
                    Title = c.Title,
                    NewsCategoryId = c.NewsCategoryId,
                    NewsCategory = c.NewsCategory,

                }).AsEnumerable().ToPaged(page, 15, out var rowCount).ToList(),
                RowsCount = rowCount
            }
            );
        }
    }
}
