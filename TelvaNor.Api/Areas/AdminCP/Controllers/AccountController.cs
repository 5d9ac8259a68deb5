/*
 * Signs staff in to the admin area with the Identity cookie. The GET action renders the form and
 * keeps returnUrl in ViewBag; the POST action checks the password and then redirects.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using TelvaNor.Common.Entities.User;

namespace TelvaNor.Api.Areas.AdminCP.Controllers
{
    /// <summary>
    /// Staff sign-in with user name and password; the Identity cookie then carries their roles.
    /// </summary>
    [Area("AdminCP")]
    [AllowAnonymous]
    [ApiExplorerSettings(IgnoreApi = true)]
    public class AccountController : Controller
    {
        private readonly SignInManager<UserApp> _signInManager;

        public AccountController(SignInManager<UserApp> signInManager)
        {
            _signInManager = signInManager;
        }

        public IActionResult Login(string returnUrl)
        {
            ViewBag.returnUrl = returnUrl;
            return View();
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> Login(string userName, string password, string returnUrl)
        {
            // Null inputs become empty strings. The two false arguments give a session-only cookie
            // and skip lockout counting on failed attempts.
            var result = await _signInManager.PasswordSignInAsync(userName ?? "", password ?? "", false, false);
            if (result.Succeeded)
            {
                // LocalRedirect throws on an outside URL, so anything IsLocalUrl rejects,
                // including a null returnUrl, goes to /AdminCP.
                return LocalRedirect(Url.IsLocalUrl(returnUrl) ? returnUrl : "/AdminCP");
            }

            ViewBag.returnUrl = returnUrl;
            ModelState.AddModelError("", "نام کاربری یا کلمه عبور اشتباه است");
            return View();
        }
    }
}
