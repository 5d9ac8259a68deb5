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
        public IActionResult GetAllVideos(int? categoryId)
        {
            var query = _context.Videos.AsQueryable();

            if (categoryId != null)
            {
                query = query.Where(v => v.LearnCategoryId == categoryId);
            }

            var data = query.ToList();

            return Ok(data);
        }
    }
}
