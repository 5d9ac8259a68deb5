/*
 * Serves the admin area's landing page to Admin and Employee users and sets the page title through
 * ViewData.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace TelvaNor.Api.Areas.AdminCP.Controllers
{
    [Area("AdminCP")]
    [Authorize(Roles = "Admin,Employee")]
    [ApiExplorerSettings(IgnoreApi = true)]
    public class HomeController : Controller
    {

        public IActionResult Index()
        {
            ViewData["title"] = "پنل مدیریت";
            return View();
        }
    }
}
