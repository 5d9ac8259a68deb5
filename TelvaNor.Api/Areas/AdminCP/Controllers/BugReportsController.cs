/*
 * Serves the admin page at /bugsrp, which lists every bug report with its sender, to the Admin and
 * Employee roles only, and hides it from the API docs.
 */
using System.Linq;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using TelvaNor.Api.Data;
using TelvaNor.Common.Entities.Bugs;

namespace TelvaNor.Api.Areas.AdminCP.Controllers
{
    [Area("AdminCP")]
    [Authorize(Roles = "Admin,Employee")]
    [ApiExplorerSettings(IgnoreApi = true)]
    public class BugReportsController : Controller
    {
        private readonly DataBaseContext _context;

        public BugReportsController(DataBaseContext context)
        {
            _context = context;
        }

        [HttpGet("/bugsrp")]
        public IActionResult Index()
        {
            // Include loads each report's UserApp so the view can show who sent it.
            var bugreports = _context.BugReports.Include(c=>c.UserApp).ToList();
            return View(bugreports);
        }
    }
}
