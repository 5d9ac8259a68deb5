/*
 * Handles the signed-in user's account through Bearer-authenticated actions: profile and password
 * updates, current-user details with remaining days, purchased learning categories, push tokens,
 * settings, packages and bug reports. A few of these actions are opened with AllowAnonymous.
 * Identity comes from the token's claims by position: the second claim is read as the user Id and
 * the first as the user name. Account changes go through UserManager, and everything else goes
 * through DataBaseContext.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using TelvaNor.Api.Data;
using TelvaNor.Common.Dto;
using TelvaNor.Common.Entities.Bugs;
using TelvaNor.Common.Entities.Notification;
using TelvaNor.Common.Entities.User;
using TelvaNor.Common.ViewModels;
using TelvaNor.Common.ViewModels.Users;

namespace TelvaNor.Api.Controllers.Api
{
    [Route("/api/[controller]/[action]")]
    [ApiController]
    [Authorize(AuthenticationSchemes = "Bearer")]

    public class UserController : Controller
    {
        private readonly DataBaseContext _context;
        private readonly UserManager<UserApp> _userManager;

        public UserController(DataBaseContext context, UserManager<UserApp> userManager)
        {
            _context = context;
            _userManager = userManager;
        }

        [HttpPost]
        public async Task<IActionResult> UpdateProfile(UpdateProfileViewModel model)
        {


            // An invalid model gets a 400, but conflicts and Identity failures below return a 200
            // with IsSuccess false and a message, so clients must check IsSuccess.
            if (ModelState.IsValid)
            {
                var userId = GetUserId();
                var user = await _userManager.FindByIdAsync(userId);

                // The email and phone must not belong to another account. The current user's own
                // values pass because its Id is excluded.
                if (_userManager.Users.Any(u => u.NormalizedEmail == model.Email.ToLower() && u.Id != userId))
                {
                    return Ok(new ResultDto()
                    {
                        IsSuccess = false,
                        Message = "ایمیل  توسط کاربر دیگری در حال استفاده است"
                    });
                }

                if (_userManager.Users.Any(u => u.PhoneNumber == model.PhoneNumber && u.Id != userId))
                {
                    return Ok(new ResultDto()
                    {
                        IsSuccess = false,
                        Message = "  شماره موبایل توسط کاربر دیگری در حال استفاده است"
                    });
                }


                // The profile fields are saved before any password change, so a rejected password
                // still leaves the new name, email and phone stored.
                user.Name = model.Name;
                user.Family = model.Family;
                user.Email = model.Email;
                user.NormalizedEmail = model.Email.ToUpper();
                user.PhoneNumber = model.PhoneNumber;
                var updated = await _userManager.UpdateAsync(user);
                if (!updated.Succeeded)
                {
                    return Ok(new ResultDto()
                    {
                        Message = "کاربر گرامی خطایی رخ داد!",
                        IsSuccess = false
                    });
                }
                // Runs only when both fields are filled. Password is passed as the current
                // password and ConfirmPassword as the new one.
                if (!string.IsNullOrEmpty(model.ConfirmPassword) && !string.IsNullOrEmpty(model.Password))
                {
                    var res = await _userManager.ChangePasswordAsync
                        (user, model.Password, model.ConfirmPassword);
                    if (!res.Succeeded)
                    {
                        return Ok(new ResultDto()
                        {
                            Message = "رمز عبور وارد شده اشتباه است",
                            IsSuccess = false
                        });
                    }
                }


                return Ok(new ResultDto()
                {
                    Message = "عملیات با موفقیت انجام شد",
                    IsSuccess = true
                });
            }
            else
            {
                return BadRequest();
            }
        }

        [HttpPost]
        public async Task<IActionResult> GetCurrentUser()
        {

            // Loads the user by the first claim's value as the user name. An expired activation
            // deactivates the account and clears the expiry. A null ExpireActivationTime makes the
            // lifted comparison false, so nothing changes.
            var user = await _userManager.FindByNameAsync(User.Claims.First().Value);
            if (user.ExpireActivationTime < DateTime.Now)
            {
                user.IsActive = false;
                user.ExpireActivationTime = null;
                await _userManager.UpdateAsync(user);
            }
            // Only finalized orders still running count, and each adds the whole days left,
            // truncated by TimeSpan.Days. For example, orders ending in 10.6 and 3.2 days give 10
            // + 3 = 13.
            var orders =
               _context.UserOrders.Include(u => u.Package)
                   .Where(u => u.UserAppId == user.Id && u.IsFinally && u.FinishDate > DateTime.Now).Select(u=>u.FinishDate).ToList();
            int dayCount = 0;
            foreach (var order in orders)
            {
                dayCount += (order - DateTime.Now).Days;
            }
           var userApi = new UserApi()
            {
                Id = user.Id,
                Name = user.Name,
                Family = user.Family,
                PhoneNumber = user.PhoneNumber,
                Email = user.Email,
                DayCount = dayCount

            };
           return Ok(new ResultDto<UserApi>()
           {
               IsSuccess=true,
               Message = "",
               Data = userApi
           });
        }

        [HttpGet]
        public IActionResult GetOrderedEducations()
        {
            var userId = GetUserId();
            // Produces one row per purchased learning category. Price gets group separators, so
            // 1500000 becomes 1,500,000 under a comma culture, and VideoCount counts the
            // category's videos.
            var ordered = _context.UserInVideos

                .Where(c => c.UserId == userId).Include(c => c.LearnCategory).Select(c => new OrderedEducationsViewModel()
                {
                    Id = c.LearnCategoryId,
                    Name = c.LearnCategory.Title,
                    Price = c.LearnCategory.Price.ToString("#,0"),
                    VideoCount = c.LearnCategory.Videos.Count()
                }).ToList();

            return Ok(ordered);
        }

        [AllowAnonymous]
        [HttpGet]
        public IActionResult GetAllPackage()
        {
            // Open without a token, and returns every package entity unfiltered.
            var packages = _context.Packages

                .ToList();
            return Ok(packages);
        }

        [HttpGet]
        public IActionResult GetBoughtEducations()
        {
            // Reads the same second-claim Id as GetUserId inline, and returns only the category
            // Ids.
            var result = _context.UserInVideos
                .Where(x => x.UserId == this.User.Claims.ElementAt(1).Value).Select(e => e.LearnCategoryId).ToList();
            return Ok(result);
        }

        [AllowAnonymous]
        [HttpPost]
        public IActionResult AddNotificationToken(NotificationToken model)
        {
            // Stores the token only when it is non-empty and the pair of PushToken and UserAppId
            // is new, so the same token for another user is added again. Every other case,
            // including an empty token, gets the same "already" reply.
            if (!_context.NotificationTokens.Any(n => n.PushToken == model.PushToken && n.UserAppId == model.UserAppId)
                && !string.IsNullOrEmpty(model.PushToken))
            {
                _context.Add(model);
                _context.SaveChanges();
                return Ok("token added to db");
            }

            return Ok("token already has in db");
        }

        [AllowAnonymous]
        [HttpGet]
        public IActionResult GetSetting()
        {
            // Returns the first settings row, or null when the table is empty.
            var result = _context.Settings.FirstOrDefault();
            return Ok(result);
        }

        [HttpPost]
        public IActionResult SendReport(BugReport model)
        {
            if (ModelState.IsValid)
            {
                // UserAppId is overwritten from the token, so a value sent by the client is
                // ignored. An invalid model falls through to an empty 200.
                model.UserAppId = GetUserId();
                _context.BugReports.Add(model);
                _context.SaveChanges();
                return Ok(new ResultDto()
                {
                    IsSuccess = true,
                    Message = "عملیات با موفقیت انجام شد"
                });
            }


            return Ok();
        }

        string GetUserId()
        {
           // Takes the second claim's value by position, so changing the token's claim order
           // changes which user every caller acts as.
           return this.User.Claims.ElementAt(1).Value;
        }
    }
}
