/*
 * Serves learning categories and their videos through POST endpoints backed by the database
 * context. The video list can be narrowed to one category. Each video's source is cleared unless
 * the caller has a UserInVideos row for that video's category.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using TelvaNor.Api.Data;
using System.Linq;

namespace TelvaNor.Api.Controllers.Api
{
    [ApiController]
    [Route("/api/[controller]/[action]")]
    public class CategoriesController : ControllerBase
    {

        private readonly DataBaseContext _context;
        public CategoriesController(DataBaseContext context)
        {
            _context = context;
        }

        [HttpPost]
        public IActionResult GetAllCategories()
        {
            var data = _context.LearnCategories.ToList();

            return Ok(data);
        }

        [HttpPost]
        [Authorize(AuthenticationSchemes = "Bearer")]
        [AllowAnonymous]
        public IActionResult GetAllVideos(int? categoryId)
        {
            var query = _context.Videos.AsQueryable();

            if (categoryId != null)
            {
                query = query.Where(v => v.LearnCategoryId == categoryId);
            }

            var data = query.ToList();

            // The source of a video is given only to the buyers of its education.
            var userId = User.Claims.ElementAtOrDefault(1)?.Value;
            var bought = _context.UserInVideos.Where(u => u.UserId == userId).Select(u => u.LearnCategoryId).ToList();
            // Example: if the caller owns category 3, a video in category 5 comes back with
            // VideoSrc null while videos in 3 keep theirs; an anonymous caller has no second
            // claim, so userId is null.
            data.Where(v => !bought.Contains(v.LearnCategoryId)).ToList().ForEach(v => v.VideoSrc = null);

            return Ok(data);
        }
    }
}
