/*
 * Lets administrators list users in the Employee role and create new ones. Create makes an
 * Identity user whose user name is the email, marks the email confirmed, and then adds the stored
 * user to the Employee role. GET Create only shows the empty form.
 */
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using TelvaNor.Common.Entities.User;
using TelvaNor.Common.ViewModels.Employee;

namespace TelvaNor.Api.Areas.AdminCP.Controllers
{
    [Area("AdminCP")]
    [Authorize(Roles = "Admin")]
    [ApiExplorerSettings(IgnoreApi = true)]
    public class EmployeeController : Controller
    {
        private readonly UserManager<UserApp> _userManager;

        public EmployeeController(UserManager<UserApp> userManager)
        {
            _userManager = userManager;
        }

        public async Task<IActionResult> Index()
        {
            // This returns every user in the Employee role, not only those created through this
            // controller.
            var users = await _userManager.GetUsersInRoleAsync("Employee");

            return View(users.ToList());
        }

        [HttpPost]
        public async Task<IActionResult> Create(EmployeeViewModel model)
        {
            // An invalid model skips Identity and redisplays the form.
            if (ModelState.IsValid)
            {
                var result = await _userManager.CreateAsync(new UserApp {
                    Email=model.Email,
                    Family=model.Family,
                    Name=model.Name,
                    EmailConfirmed=true,
                    UserName=model.Email,
                    NormalizedUserName=model.Email.ToUpper(),
                    NormalizedEmail=model.Email.ToUpper()
                }, model.Password);

                // A rejected password or a taken email goes back to the form with the reasons.
                if (!result.Succeeded)
                {
                    foreach (var error in result.Errors)
                    {
                        ModelState.AddModelError("", error.Description);
                    }
                    return View(model);
                }

                // The user is looked up again by name because the role must be added to the stored
                // user.
                var user = await _userManager.FindByNameAsync(model.Email);
               // The role name here must match the one Index queries, or new employees won't
               // appear in the list.
               await _userManager.AddToRoleAsync(user, "Employee");
                return RedirectToAction("Index");
            }

            return View(model);
        }
        public IActionResult Create()
        {
            return View();
        }
    }
}
