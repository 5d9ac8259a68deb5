/*
 * Admin-only HTTP GET endpoints, kept out of API descriptions, that do one-off maintenance on user
 * accounts and their video enrolments. Each action works on the shared DataBaseContext, mainly the
 * VideoOrders and UserInVideos sets, and account work goes through the Identity UserManager.
 * Enrolling a user for a LearnCategoryId means adding a finalized VideoOrder together with a
 * UserInVideos row for the same user and category. New accounts are created with the configured
 * maintenance password, and actions that find an existing account reset its password to that value
 * before changing enrolments. Progress is written to the console, and each action returns a short
 * text result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using TelvaNor.Api.Data;
using TelvaNor.Common;
using TelvaNor.Common.Entities;
using TelvaNor.Common.Entities.Orders;
using TelvaNor.Common.Entities.User;
using TelvaNor.Common.Services.SmSSender;

namespace TelvaNor.Api.Controllers
{
    /// <summary>
    /// IgnoreApi keeps these routes out of generated API descriptions, and the class-level role
    /// requirement applies to every action below, so a caller needs the Admin role to reach any of
    /// them.
    /// </summary>
    [ApiExplorerSettings(IgnoreApi = true)]
    [Authorize(Roles = "Admin")]
    public class PublicController : Controller
    {
        /// <summary>
        /// Each action stages Add and Remove calls on this context and writes them with
        /// SaveChangesAsync. Changes staged before an early return are not written by that action.
        /// </summary>
        private readonly DataBaseContext _context;
        private readonly UserManager<UserApp> _manager;
        private readonly string _password;

        /// <summary>
        /// Dependencies come from DI. If the Maintenance:Password key is missing, the configuration
        /// indexer returns null and _password stays null, and that value is then passed to
        /// CreateAsync and ResetPasswordAsync.
        /// </summary>
        public PublicController(DataBaseContext context, UserManager<UserApp> manager, IConfiguration config)
        {
            _context = context;
            _manager = manager;
            // The password that these endpoints give to the accounts they make or reset.
            _password = config["Maintenance:Password"];
        }
        /// <summary>
        /// Gives a category 5 order and enrolment to each user who has a finalized category 3 order
        /// but no category 5 enrolment row.
        /// </summary>
        [HttpGet("/aa")]
        public async Task<IActionResult> Index()
        {
            var counter = 0;
            // The candidate list is fixed by ToList before any insert, so rows added in the loop
            // do not drop later entries. A user with two finalized category 3 orders appears twice
            // in the list.
            var orderedUser = _context.VideoOrders.Where(c => c.IsFinally && c.LearnCategoryId == 3
                && !_context.UserInVideos.Any(u => u.UserId == c.UserAppId && u.LearnCategoryId == 5)).ToList();
            foreach (var videoOrder in orderedUser)
            {
                counter++;
                var newOder = new VideoOrder()
                {
                    UserAppId = videoOrder.UserAppId,
                    CreatedDate = DateTime.Now,
                    IsFinally = true,
                    LearnCategoryId = 5
                };
                var newUserInEducation = new UserInVideos
                {
                    LearnCategoryId = 5,
                    UserId = videoOrder.UserAppId
                };
                _context.UserInVideos.Add(newUserInEducation);
                _context.VideoOrders.Add(newOder);
                // Changes are saved once per order, so a failure partway leaves the earlier users
                // already committed.
                await _context.SaveChangesAsync();
                Console.ForegroundColor = ConsoleColor.Green;
                Console.WriteLine($"{counter} user add in Education 3");
            }

            // The count reported is the number of matched orders, not the number of distinct
            // users.
            return Content(orderedUser.Count + "aded to video order");
        }

        /// <summary>
        /// Returns fixed text and reads or writes no data.
        /// </summary>
        [HttpGet("/updated")]
        public IActionResult Updated()
        {
            return Content("updated data in git");
        }

        [HttpGet("/rep")]
        public IActionResult Rep()
        {
            // Distinct collapses repeat rows, so each user counts once per category. For example,
            // rows (u1,3), (u1,3) and (u2,3) give 2.
            var priceActionCount = _context.UserInVideos
                .Where(c => c.LearnCategoryId == 3).Select(c => c.UserId).Distinct().Count();
            var moghadamatiCount = _context.UserInVideos
                .Where(c => c.LearnCategoryId == 5).Select(c => c.UserId).Distinct().Count();

            return Content($"moghadamati is :{moghadamatiCount} and price action is {priceActionCount}");
        }

        /// <summary>
        /// Makes sure every user in Users has UserInVideos rows for categories 1 and 2.
        /// </summary>
        [HttpGet("/seed")]
        public async Task<IActionResult> Seed()
        {
            var counter = 0;
            var users = _context.Users.ToList();

            foreach (var user in users)
            {
                counter++;
                // AddRange enumerates the filtered pair right away. Each Any check queries the
                // database, and since earlier users are already saved, only rows that really exist
                // are skipped. The filter runs per category, so a user who already has category 1
                // gets only the category 2 row.
                _context.UserInVideos.AddRange(new List<UserInVideos>()
                {
                    new UserInVideos()
                    {
                        LearnCategoryId = 1,
                        UserId = user.Id
                    },
                    new UserInVideos()
                    {
                        LearnCategoryId = 2,
                        UserId = user.Id
                    }
                }.Where(v => !_context.UserInVideos.Any(u => u.UserId == v.UserId && u.LearnCategoryId == v.LearnCategoryId)));

                // The save runs once per user, so the work can stop partway and still keep the
                // users already processed.
                await _context.SaveChangesAsync();
                Console.ForegroundColor = ConsoleColor.Green;
                Console.WriteLine($"{counter} user add in Education 3");
            }

            // The count includes every user visited, even those who received no new rows.
            return Content(users.Count + "aded to video order");
        }

        /// <summary>
        /// For each listed phone number, creates the account with categories 5 and 3. If the
        /// account already exists, it resets the password and adds whichever of those two
        /// enrolments the account lacks.
        /// </summary>
        [HttpGet("/saa")]
        public async Task<IActionResult> SetUserInFirstEducation()
        {
            var users = new List<UserTestModel>()
                {
                    new()
                    {
                        PhoneNumber = "09120000001",
                    },
                     new()
                    {
                        PhoneNumber = "09120000002",
                    },
                };

            foreach (var user in users)
            {
                // The match is on UserName, and new accounts here set UserName to the phone
                // number, so accounts made by this action are found again on a rerun.
                var _user = _manager.Users.FirstOrDefault(c => c.UserName == user.PhoneNumber);
                if (_user == null)
                {
                    // These entries carry only a PhoneNumber, so Name and Family fall back to the
                    // fixed placeholder texts.
                    var newUser = new UserApp()
                    {
                        UserName = user.PhoneNumber,
                        Family = user.LastName ?? "نام خانوادگی",
                        Name = user.FirstName ?? "نام",
                        PhoneNumberConfirmed = true,
                        PhoneNumber = user.PhoneNumber
                    };

                    // If creation fails, the method returns the IdentityResult text at once. Later
                    // entries in the list are not processed, while earlier ones stay saved.
                    var resultUser = await _manager.CreateAsync(newUser, _password);
                    if (resultUser.Succeeded)
                    {
                        // A new account gets an order and an enrolment row for each of categories
                        // 5 and 3, and all four rows are written by one SaveChangesAsync.
                        var newOder = new VideoOrder()
                        {
                            UserAppId = newUser.Id,
                            CreatedDate = DateTime.Now,
                            IsFinally = true,
                            LearnCategoryId = 5
                        };
                        _context.VideoOrders.Add(newOder);
                        _context.UserInVideos.Add(new UserInVideos
                        {
                            LearnCategoryId = 5,
                            UserId = newUser.Id
                        });

                        var newOder2 = new VideoOrder()
                        {
                            UserAppId = newUser.Id,
                            CreatedDate = DateTime.Now,
                            IsFinally = true,
                            LearnCategoryId = 3
                        };
                        _context.VideoOrders.Add(newOder2);
                        _context.UserInVideos.Add(new UserInVideos
                        {
                            LearnCategoryId = 3,
                            UserId = newUser.Id
                        });

                        await _context.SaveChangesAsync();
                    }
                    else
                    {
                        return Content(resultUser.ToString());
                    }

                    Console.WriteLine(" user add in Education moghadamati");
                }
                else
                {
                    // The reset token is generated and used straight away, which replaces the
                    // account's current password with _password without knowing the old one.
                    var resetToken = await _manager.GeneratePasswordResetTokenAsync(_user);
                    var resPass = await _manager.ResetPasswordAsync(_user, resetToken, _password);
                    if (!resPass.Succeeded) return Content(resPass.ToString());
                    Console.WriteLine(" reset pass success fully");
                    var newOder = new VideoOrder()
                    {
                        UserAppId = _user.Id,
                        CreatedDate = DateTime.Now,
                        IsFinally = true,
                        LearnCategoryId = 5
                    };
                    var newUserInEducation = new UserInVideos
                    {
                        LearnCategoryId = 5,
                        UserId = _user.Id
                    };
                    // The check only looks at saved rows. The order and the enrolment for a
                    // category are added together or not at all, so the two sets stay paired for
                    // this user.
                    if (!_context.UserInVideos.Any(c => c.UserId == _user.Id && c.LearnCategoryId == 5))
                    {
                        _context.VideoOrders.Add(newOder);
                        _context.UserInVideos.Add(newUserInEducation);
                    }

                    var newOder2 = new VideoOrder()
                    {
                        UserAppId = _user.Id,
                        CreatedDate = DateTime.Now,
                        IsFinally = true,
                        LearnCategoryId = 3
                    };
                    var newUserInEducation2 = new UserInVideos
                    {
                        LearnCategoryId = 3,
                        UserId = _user.Id
                    };
                    if (!_context.UserInVideos.Any(c => c.UserId == _user.Id && c.LearnCategoryId == 3))
                    {
                        _context.VideoOrders.Add(newOder2);
                        _context.UserInVideos.Add(newUserInEducation2);
                    }
                    // One save covers both categories. If both enrolments already existed, nothing
                    // is staged and the save writes nothing.
                    await _context.SaveChangesAsync();
                    Console.WriteLine($"{user.PhoneNumber} user exist add to educations");
                }
            }

            return Content("added user in prj");
        }


        /// <summary>
        /// Follows the same create-or-reset flow as the phone-number action, but finds and creates
        /// accounts by email.
        /// </summary>
        [HttpGet("/ess")]
        public async Task<IActionResult> SetUserEmail()
        {
            var users = new List<UserTestModel>()
                {
                    new()
                    {
                        Eamail = "first.user@mail.example",
                    },
                };

            foreach (var user in users)
            {
                // Both sides are lowercased, so the match ignores letter case in the stored Email.
                var _user = _manager.Users.FirstOrDefault(c => c.Email.ToLower() == user.Eamail.ToLower());
                if (_user == null)
                {
                    // The lowercased email becomes UserName, while Email keeps the case given in
                    // the list. The account is marked email-confirmed.
                    var newUser = new UserApp()
                    {
                        UserName = user.Eamail.ToLower(),
                        Family = user.LastName ?? "نام خانوادگی",
                        Name = user.FirstName ?? "نام",
                        Email = user.Eamail,
                        EmailConfirmed = true
                    };

                    // A failed creation returns the IdentityResult text and ends the loop, as in
                    // the phone-number action.
                    var resultUser = await _manager.CreateAsync(newUser, _password);
                    if (resultUser.Succeeded)
                    {
                        var newOder = new VideoOrder()
                        {
                            UserAppId = newUser.Id,
                            CreatedDate = DateTime.Now,
                            IsFinally = true,
                            LearnCategoryId = 5
                        };
                        _context.VideoOrders.Add(newOder);
                        var newUserInEducation = new UserInVideos
                        {
                            LearnCategoryId = 5,
                            UserId = newUser.Id
                        };
                        var newOder2 = new VideoOrder()
                        {
                            UserAppId = newUser.Id,
                            CreatedDate = DateTime.Now,
                            IsFinally = true,
                            LearnCategoryId = 3
                        };
                        _context.VideoOrders.Add(newOder2);
                        var newUserInEducation2 = new UserInVideos
                        {
                            LearnCategoryId = 3,
                            UserId = newUser.Id
                        };
                        _context.UserInVideos.Add(newUserInEducation2);
                        _context.UserInVideos.Add(newUserInEducation);
                        await _context.SaveChangesAsync();
                    }
                    else
                    {
                        return Content(resultUser.ToString());
                    }

                    Console.WriteLine(" user add in Education moghadamati");
                }
                else
                {
                    // An existing account has its password replaced with _password before its
                    // enrolments are checked.
                    var resetToken = await _manager.GeneratePasswordResetTokenAsync(_user);
                    var resPass = await _manager.ResetPasswordAsync(_user, resetToken, _password);
                    if (!resPass.Succeeded) return Content(resPass.ToString());
                    Console.WriteLine(" reset pass success fully");
                    var newOder = new VideoOrder()
                    {
                        UserAppId = _user.Id,
                        CreatedDate = DateTime.Now,
                        IsFinally = true,
                        LearnCategoryId = 5
                    };
                    var newUserInEducation = new UserInVideos
                    {
                        LearnCategoryId = 5,
                        UserId = _user.Id
                    };
                    var newOder2 = new VideoOrder()
                    {
                        UserAppId = _user.Id,
                        CreatedDate = DateTime.Now,
                        IsFinally = true,
                        LearnCategoryId = 3
                    };
                    var newUserInEducation2 = new UserInVideos
                    {
                        LearnCategoryId = 3,
                        UserId = _user.Id
                    };
                    // Each category is checked separately against saved rows, so an account that
                    // already has category 5 can still gain category 3.
                    if (!_context.UserInVideos.Any(c => c.UserId == _user.Id && c.LearnCategoryId == 5))
                    {
                        _context.VideoOrders.Add(newOder);
                        _context.UserInVideos.Add(newUserInEducation);
                    }

                    if (!_context.UserInVideos.Any(c => c.UserId == _user.Id && c.LearnCategoryId == 3))
                    {
                        _context.VideoOrders.Add(newOder2);
                        _context.UserInVideos.Add(newUserInEducation2);
                    }
                    // Both optional additions are written in a single save.
                    await _context.SaveChangesAsync();
                    Console.WriteLine($"{user.PhoneNumber} user exist add to educations");
                }
            }

            return Content("added user in prj");
        }


        /// <summary>
        /// Sends the welcome pattern SMS once to each distinct user who has at least one enrolment
        /// row.
        /// </summary>
        [HttpGet("/qwe")]
        public async Task<IActionResult> SendSms([FromServices] ISmsService _sms)
        {
            // Distinct keeps a user with several enrolments from getting more than one message.
            var userIds = _context.UserInVideos.Select(c => c.UserId).Distinct().ToList();

            foreach (var userId in userIds)
            {
                // Users are loaded one at a time, and each send is awaited before the next. An
                // exception from a send stops the loop, with earlier messages already sent.
                var user = await _context.Users.FindAsync(userId);
                // The recipient name is built from Name and Family joined by a single space.
                await _sms.SendPatternWelcome(user.PhoneNumber, user.Name + " " + user.Family, "WELCOME_PATTERN_CODE");
                Console.WriteLine("user send sms to " + user.PhoneNumber);
            }

            return Content("send sms to users " + userIds.Count().ToString());
        }

        /// <summary>
        /// Loads one user by a fixed Id and returns the found entity as the response body.
        /// </summary>
        [HttpGet("/ssd")]
        public async Task<IActionResult> GetUser()
        {
            var user = _context.Users.Find("0a0b379d-0e7a-442e-a90a-ba103f779141");


            return Ok(user);
        }

        /// <summary>
        /// Resets the password of each listed account to _password. Entries with no matching
        /// account are only logged.
        /// </summary>
        [HttpGet("/rss")]
        public async Task<IActionResult> ResetPassword()
        {
            var counter = 0;
            var users = new List<UserTestModel>()
                {
                    new()
                    {
                        PhoneNumber = "second.user@mail.example",
                        FirstName = "firstName",
                        LastName = "lastName"
                    },
                };

            foreach (var user in users)
            {
                counter++;
                // The entry's PhoneNumber field holds the value that is lowercased and compared
                // with NormalizedEmail.
                var _user =
                    _manager.Users.FirstOrDefault(c => c.NormalizedEmail == user.PhoneNumber.ToLower());
                if (_user != null)
                {
                    var resetToken = await _manager.GeneratePasswordResetTokenAsync(_user);
                    var resPass = await _manager.ResetPasswordAsync(_user, resetToken, _password);
                    // A failed reset returns the IdentityResult text and skips any remaining
                    // entries.
                    if (!resPass.Succeeded) return Content(resPass.ToString());
                    Console.WriteLine(" reset pass success fully");
                }
                else
                {
                    Console.WriteLine(" user not register");
                }
            }

            return Content("added");
        }

        /// <summary>
        /// Deletes each listed account after removing its orders and enrolment rows.
        /// </summary>
        [HttpGet("/ssaw")]
        public async Task<IActionResult> DeleteUser()
        {
            var users = new List<string>()
                {
                    "09120000003",
                };
            foreach (var user in users)
            {
                // A user name with no account is skipped silently.
                var _user = _manager.Users.FirstOrDefault(c => c.UserName == user);
                if (_user != null)
                {
                    // The order and enrolment removals are staged before DeleteAsync and written
                    // by the SaveChangesAsync that follows it. The delete result is only printed,
                    // so a failed delete does not stop that save.
                    var orders = _context.VideoOrders.Where(c => c.UserAppId == _user.Id).ToList();
                    _context.VideoOrders.RemoveRange(orders);
                    var userInVideos = _context.UserInVideos.Where(c => c.UserId == _user.Id).ToList();
                    _context.UserInVideos.RemoveRange(userInVideos);

                    var remove = await _manager.DeleteAsync(_user);
                    Console.WriteLine(remove);
                    await _context.SaveChangesAsync();
                    Console.WriteLine($" remove " + user);
                }
            }

            return Content("remove user");
        }

        /// <summary>
        /// Leaves one phone number enrolled in category 5 alone. A missing account is created
        /// fresh; an existing one has its password reset and all its orders and enrolments replaced
        /// by a single category 5 pair.
        /// </summary>
        [HttpGet("/dsa")]
        public async Task<IActionResult> SetUserInMoghadamatiEducation()
        {
            var user = new UserTestModel()
            {
                PhoneNumber = "09120000004",
            };

            // Unlike the other actions, this lookup matches PhoneNumber rather than UserName.
            var _user = _manager.Users.FirstOrDefault(c => c.PhoneNumber == user.PhoneNumber);
            if (_user == null)
            {
                var newUser = new UserApp()
                {
                    UserName = user.PhoneNumber,
                    Family = user.LastName ?? "نام خانوادگی",
                    Name = user.FirstName ?? "نام",
                    PhoneNumberConfirmed = true,
                    PhoneNumber = user.PhoneNumber
                };

                // A failed creation returns the IdentityResult text before any order or enrolment
                // is staged.
                var resultUser = await _manager.CreateAsync(newUser, _password);
                if (resultUser.Succeeded)
                {
                    var newOder = new VideoOrder()
                    {
                        UserAppId = newUser.Id,
                        CreatedDate = DateTime.Now,
                        IsFinally = true,
                        LearnCategoryId = 5
                    };
                    _context.VideoOrders.Add(newOder);
                    var newUserInEducation = new UserInVideos
                    {
                        LearnCategoryId = 5,
                        UserId = newUser.Id
                    };
                    _context.UserInVideos.Add(newUserInEducation);
                    await _context.SaveChangesAsync();
                }
                else
                {
                    return Content(resultUser.ToString());
                }

                Console.WriteLine(" user add in Education moghadamati");
            }
            else
            {
                var resetToken = await _manager.GeneratePasswordResetTokenAsync(_user);
                var resPass = await _manager.ResetPasswordAsync(_user, resetToken, _password);
                if (!resPass.Succeeded) return Content(resPass.ToString());

                Console.WriteLine(" reset pass success fully");
                // These queries run when RemoveRange enumerates them, so every saved order and
                // enrolment of the user is removed, whatever its category.
                var orderList = _context.VideoOrders.Where(c => c.UserAppId == _user.Id);
                var inVideoOrder = _context.UserInVideos.Where(c => c.UserId == _user.Id);
                _context.UserInVideos.RemoveRange(inVideoOrder);
                _context.VideoOrders.RemoveRange(orderList);
                // This first save commits the removal on its own. If the second save fails, the
                // account is left with no orders or enrolments.
                await _context.SaveChangesAsync();

                var newOder = new VideoOrder()
                {
                    UserAppId = _user.Id,
                    CreatedDate = DateTime.Now,
                    IsFinally = true,
                    LearnCategoryId = 5
                };
                var newUserInEducation = new UserInVideos
                {
                    LearnCategoryId = 5,
                    UserId = _user.Id
                };
                // After the clean slate, exactly one finalized category 5 order and one category 5
                // enrolment are added and saved.
                _context.VideoOrders.Add(newOder);
                _context.UserInVideos.Add(newUserInEducation);
                await _context.SaveChangesAsync();
                Console.WriteLine($"{user.PhoneNumber} user exist add to educations");
            }

            return Content("added user in prj ");
        }
    }
}
