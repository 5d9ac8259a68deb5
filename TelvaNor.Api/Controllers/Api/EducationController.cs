/*
 * Answers API clients with education data wrapped in ResultDto. The category and video lists are
 * open to anonymous callers. Video lists expose a video's source only when a UserInVideos row ties
 * the caller's id, read from the second claim, to that video's category. Fetching one video's
 * detail needs a bearer token and that same ownership, and the returned source is turned into an
 * absolute URL under Media/videos on the current host.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using TelvaNor.Api.Data;
using TelvaNor.Common.Dto;
using TelvaNor.Common.ViewModels.Users;
using TelvaNor.Common.ViewModels.Videos;
using System.Linq;

namespace TelvaNor.Api.Controllers.Api
{
    [ApiController]
    [Route("/api/[controller]/[action]")]
    [Authorize(AuthenticationSchemes = "Bearer")]
    public class EducationController: ControllerBase
    {
        private readonly DataBaseContext _context;
        public EducationController(DataBaseContext context)
        {
            _context = context;
        }

        [HttpGet]
        [AllowAnonymous]
        public IActionResult GetCategories()
        {

            // The projection runs inside the query, so VideosCount is counted there rather than by
            // loading each category's videos.
            var educations = _context.LearnCategories.Select(v => new EducationApiModel()
            {
                Id = v.Id,
                Price = v.Price,
                Title = v.Title,
                CreatedTime = v.CreatedTime,
                VideosCount = v.Videos.Count,
                State = v.Status
            }).ToList();

            return Ok(new ResultDto<System.Collections.Generic.List<EducationApiModel>>()
            {
                IsSuccess = true,
                Data = educations
            });
        }

        [HttpGet]
        [AllowAnonymous]
        public IActionResult GetAllVideos()
        {
            // The source of a video is given only to the buyers of its education.
            var userId = User.Claims.ElementAtOrDefault(1)?.Value;

            var videos = _context.Videos.Select(v => new VideoApiModel()
            {
                Id = v.Id,
                Title = v.Name,
                Description = v.Description,
                CategoryId = v.LearnCategoryId,
                CoverImageSrc = $"{Request.Scheme}://{Request.Host}/Media/coverImages/" + v.CoverSrc,
                Video = _context.UserInVideos.Any(u => u.LearnCategoryId == v.LearnCategoryId && u.UserId == userId) ? v.VideoSrc : null
            }).ToList();

            return Ok(new ResultDto<System.Collections.Generic.List<VideoApiModel>>()
            {
                IsSuccess = true,
                Data = videos
            });
        }

        /// <summary>
        /// Failures come back as 200 with IsSuccess false and a message, not as error status codes;
        /// the caller's id is the value of the second claim, as in the other actions here.
        /// </summary>
        [HttpPost]
        public IActionResult GetDetailVideo(DetailVideoApiModel model)
        {
            #region Request Body

            //{
            //    "educationId" : 1
            //    "VideoId" : 1
            //}
            //{
            //    "isSuccess" : false
            //    "message" : "" || null
            //    "data" : "Video" | null
            //}

            #endregion
            
            var userInEducation = _context.UserInVideos.Any(v => v.LearnCategoryId == model.EducationId && v.UserId == User.Claims.ElementAt(1).Value);
            
            if (!userInEducation)
                return Ok(new ResultDto()
                {
                    Message = "کاربر گرامی شما به این آموزش دسترسی ندارید",
                    IsSuccess = false
                });

            // Requiring both ids keeps a caller who owns education A from reading a video of
            // education B by sending A's id with B's video id.
            var video = _context.Videos.FirstOrDefault(v => v.Id == model.VideoId && v.LearnCategoryId == model.EducationId);

            if(video == null)
                return Ok(new ResultDto()
                {
                    Message = "کاربر گرامی آموزش یافت نشد",
                    IsSuccess = false
                });

            // The stored value is prefixed to form an absolute URL under Media/videos on the
            // current host.
            video.VideoSrc = $"{Request.Scheme}://{Request.Host}/Media/videos/" + video.VideoSrc;

            return Ok(new ResultDto<Common.Entities.Videos.Video>()
            {
                IsSuccess = true,
                Data = video
            });
        }
    }
}
