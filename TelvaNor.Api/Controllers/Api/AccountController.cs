/*
 * Handles app accounts identified by phone number or email: registration, six-digit codes sent by
 * SMS or email, password login and password reset. A code is kept on the user as LoginCode, with
 * its deadline in ExpireLoginCode. The verify actions compare it, count wrong codes through
 * Identity's failed-access counter, and blank it on success so an accepted code cannot match
 * again. The intended order is Register or RegisterWithEmail, then VerifyUser or VerifyEmail, then
 * Login or LoginWithEmail; the reset and resend actions write fresh codes into the same two
 * fields.
 */
using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.IdentityModel.Tokens;
using TelvaNor.Common.Dto;
using TelvaNor.Common.Entities.User;
using TelvaNor.Common.Services.EmailService;
using TelvaNor.Common.Services.SmSSender;
using TelvaNor.Common.ViewModels.Users;

namespace TelvaNor.Api.Controllers.Api
{
    [ApiController]
    [Route("/api/[controller]/[action]")]
    public class AccountController : ControllerBase
    {
        private readonly UserManager<UserApp> _userManager;
        /// <summary>
        /// BuildToken reads the signing key and the issuer from here (Jwt:Key, Jwt:Issuer).
        /// </summary>
        private readonly IConfiguration _config;
        private readonly ISmsService _smsService;
        private readonly IEmailSenderService _emailSender;
        /// <summary>
        /// Used for CheckPasswordSignInAsync, which verifies the password and applies lockout rules
        /// without writing a sign-in cookie; the caller gets a JWT instead.
        /// </summary>
        private readonly SignInManager<UserApp> _signInManager;

        public AccountController(UserManager<UserApp> userManager, IConfiguration config, ISmsService smsService,
            IEmailSenderService emailSender, SignInManager<UserApp> signInManager)
        {
            _userManager = userManager;
            _config = config;
            _smsService = smsService;
            _emailSender = emailSender;
            _signInManager = signInManager;
        }


        #region reset Password

        [HttpPost]
        public async Task<IActionResult> ResetPassword(ResetPasswordRequest request)
        {
            // An invalid model and an unknown number both get an empty 200 here, so the response
            // does not tell the caller whether the number is registered.
            if (ModelState.IsValid && UserExist(request.PhoneNumber))
            {
                // UserExist has just matched this number, so First finds a row. If several users
                // share the number, the code goes to whichever row the query returns first.
                var user = _userManager.Users.First(u => u.PhoneNumber == request.PhoneNumber);
                // GetInt32 excludes its upper bound, so the code falls between 100000 and 999998
                // and always has six digits.
                var loginCode = RandomNumberGenerator.GetInt32(100000, 999999).ToString();
                user.LoginCode = loginCode;
                // The deadline uses server local time, and every expiry check in this controller
                // also compares against DateTime.Now, so the two stay on the same clock.
                user.ExpireLoginCode = DateTime.Now.AddMinutes(2);
                // The code is stored before the SMS is sent, so the value the user receives is
                // already on record when it arrives.
                await _userManager.UpdateAsync(user);
                await _smsService.SendPattern(request.PhoneNumber, loginCode);
                return Ok(new ResultDto<string>
                {
                    Message = "کاربر گرامی کد فعال سازی برای شما ارسال شد!",
                    IsSuccess = true,
                });
            }

            return Ok();
        }

        [HttpPost]
        public async Task<IActionResult> ResetPasswordVerify(ResetPasswordVerifyRequest request)
        {
            if (ModelState.IsValid)
            {
                if (UserExist(request.PhoneNumber))
                {
                    var user = _userManager.Users.First(u => u.PhoneNumber == request.PhoneNumber);

                    // A locked-out account is refused before the code is compared. During lockout
                    // even the correct code fails, and guesses add nothing to the count.
                    if (await _userManager.IsLockedOutAsync(user))
                    {
                        return Ok(new ResultDto
                        {
                            Message = "تعداد دفعات وارد کردن کد اشتباه بیش از حد مجاز است، لطفا بعدا تلاش کنید",
                            IsSuccess = false
                        });
                    }

                    // A blank stored code never matches, which retires a code that was accepted
                    // and cleared earlier; a null or empty request code cannot match either.
                    if (!string.IsNullOrEmpty(user.LoginCode) && user.LoginCode == request.Code)
                    {
                        // Expiry is checked only after a match. A correct but late code returns
                        // the expiry message without counting as a failure, while a wrong code
                        // counts even after expiry.
                        if (user.ExpireLoginCode < DateTime.Now)
                        {
                            return Ok(new ResultDto
                            {
                                Message = "کد وارد شده منقضی شده است",
                                IsSuccess = false
                            });
                        }

                        // Entering the code proves access to the number, so the phone is marked
                        // confirmed. This flag and the cleared code are saved together with the
                        // new password below.
                        user.PhoneNumberConfirmed = true;
                        user.LoginCode = string.Empty;

                        // The reset token is created and spent at once, so the SMS code check
                        // above is what authorizes the change. ResetPasswordAsync validates the
                        // new password against the configured password rules and, on success,
                        // stores the user, including the two fields set just above.
                        var token = await _userManager.GeneratePasswordResetTokenAsync(user);
                        var passwordChangeResult = await _userManager.ResetPasswordAsync(user, token, request.Password);
                        if (passwordChangeResult.Succeeded)
                        {
                            // Clears earlier wrong-code and wrong-password counts so they do not
                            // carry toward a later lockout.
                            await _userManager.ResetAccessFailedCountAsync(user);
                            var result = BuildToken(user);
                            return Ok(new ResultDto<string>
                            {
                                Message = "کاربر گرامی خوش آمدید",
                                IsSuccess = true,
                                Data = result
                            });
                        }

                        // Reached when the new password is rejected, for example by a length or
                        // character rule. The response does not say which rule failed.
                        return Ok(new ResultDto
                        {
                            Message = "خطایی رخ داد!",
                            IsSuccess = false
                        });
                    }

                    // A wrong code is recorded with AccessFailedAsync, which raises the user's
                    // failure count and, once the configured limit is reached, sets the lockout
                    // checked at the top.
                    await _userManager.AccessFailedAsync(user);
                    return Ok(new ResultDto<string>
                    {
                        Message = "کاربر گرامی کد وارد شده اشتباه است",
                        IsSuccess = false
                    });
                }

                return Ok(new ResultDto<string>
                {
                    Message = "کاربری یافت نشد",
                    IsSuccess = false
                });
            }

            return Ok();
        }

        [HttpPost]
        public async Task<IActionResult> ResetPasswordEmail(EmailResetPasswordRequest request)
        {
            if (ModelState.IsValid)
            {
                // Unlike the phone reset, an unknown email gets an explicit not-found result
                // rather than an empty 200.
                var userExists = await UserExistEmail(request.Email);

                if (userExists)
                {
                    // NormalizedEmail is compared with the lower-cased input. This finds the user
                    // because LowerCaseLookupNormalizer stores normalized emails in lower case.
                    var user = _userManager.Users.First(u => u.NormalizedEmail == request.Email.ToLower());
                    var loginCode = RandomNumberGenerator.GetInt32(100000, 999999).ToString();
                    user.LoginCode = loginCode;
                    // Two-minute window, the same as the phone reset.
                    user.ExpireLoginCode = DateTime.Now.AddMinutes(2);
                    await _userManager.UpdateAsync(user);
                    // The code is placed in the message body; the user then sends it with the new
                    // password to ResetPasswordVerifyEmail.
                    await _emailSender.SendEmailAsync(request.Email, "calberex ایمیل فعال سازی",
                        $@"کاربر گرامی به calberex خوش آمدید 
 کد فعال سازی شما : {loginCode} می باشد 
 calberex", false);
                    return Ok(new ResultDto<string>
                    {
                        Message = "کاربر گرامی کد فعال سازی برای شما ارسال شد!",
                        IsSuccess = true,
                    });
                }

                return Ok(new ResultDto<string>
                {
                    Message = "کاربری یافت نشد!",
                    IsSuccess = false,
                });
            }

            return Ok();
        }

        [HttpPost]
        public async Task<IActionResult> ResetPasswordVerifyEmail(EmailResetPasswordVerifyRequest request)
        {
            if (ModelState.IsValid)
            {
                var userExists = await UserExistEmail(request.Email);

                if (userExists)
                {
                    var user = _userManager.Users.First(u => u.NormalizedEmail == request.Email.ToLower());

                    // Follows the same order as ResetPasswordVerify: lockout first, then the code
                    // match, then expiry, with a wrong code counted as a failure.
                    if (await _userManager.IsLockedOutAsync(user))
                    {
                        return Ok(new ResultDto
                        {
                            Message = "تعداد دفعات وارد کردن کد اشتباه بیش از حد مجاز است، لطفا بعدا تلاش کنید",
                            IsSuccess = false
                        });
                    }

                    if (!string.IsNullOrEmpty(user.LoginCode) && user.LoginCode == request.Code)
                    {
                        if (user.ExpireLoginCode < DateTime.Now)
                        {
                            return Ok(new ResultDto
                            {
                                Message = "کد وارد شده منقضی شده است",
                                IsSuccess = false
                            });
                        }

                        // Here the email, not the phone, becomes confirmed, so LoginWithEmail will
                        // go straight to the password check afterwards.
                        user.EmailConfirmed = true;
                        user.LoginCode = string.Empty;

                        var token = await _userManager.GeneratePasswordResetTokenAsync(user);
                        var passwordChangeResult = await _userManager.ResetPasswordAsync(user, token, request.Password);
                        if (passwordChangeResult.Succeeded)
                        {
                            await _userManager.ResetAccessFailedCountAsync(user);
                            var result = BuildToken(user);
                            return Ok(new ResultDto<string>
                            {
                                Message = "کاربر گرامی خوش آمدید",
                                IsSuccess = true,
                                Data = result
                            });
                        }

                        return Ok(new ResultDto
                        {
                            Message = "خطایی رخ داد!",
                            IsSuccess = false
                        });
                    }

                    await _userManager.AccessFailedAsync(user);
                    return Ok(new ResultDto<string>
                    {
                        Message = "کد فعال سازی اشتباه می باشد!",
                        IsSuccess = false
                    });
                }

                // An unknown email gets the same message as a wrong code, so this response does
                // not reveal whether the address is registered.
                return Ok(new ResultDto<string>
                {
                    Message = "کد فعال سازی اشتباه می باشد!",
                    IsSuccess = false
                });
            }

            return Ok();
        }

        #endregion

        #region Register

        [HttpPost]
        public async Task<IActionResult> Register(RegisterUserViewModel model)
        {
            if (ModelState.IsValid)
            {
                // The phone number also becomes UserName below, so a duplicate would fail
                // CreateAsync anyway; checking first returns a specific message instead of the
                // generic error.
                if (UserExist(model.PhoneNumber))
                {
                    return Ok(new ResultDto<string>
                    {
                        Message = "کاربری با این شماره تماس ثبت نام کرده است!",
                        IsSuccess = false
                    });
                }

                // Registration codes expire after one minute, against two minutes in ResetPassword
                // and in Login.
                var loginCode = RandomNumberGenerator.GetInt32(100000, 999999);
                // CreateAsync hashes the password, runs Identity's user and password validators,
                // and inserts the row with the code already set.
                var result = await _userManager.CreateAsync(new UserApp
                {
                    Name = model.Name,
                    Family = model.Family,
                    PhoneNumber = model.PhoneNumber,
                    UserName = model.PhoneNumber,
                    LoginCode = loginCode.ToString(),
                    ExpireLoginCode = DateTime.Now.AddMinutes(1)
                }, model.Password);

                if (result.Succeeded)
                {
                    // The SMS is sent only after the row exists. A failed create, such as a
                    // rejected password, falls through to the generic error below with no reason
                    // given.
                    await _smsService.SendPattern(model.PhoneNumber, loginCode.ToString());
                    return Ok(new ResultDto
                    {
                        Message = "کاربر گرامی کد فعال سازی برای شما ارسال شد!",
                        IsSuccess = true
                    });
                }
            }

            return Ok(new ResultDto<string>
            {
                Message = "کاربر گرامی خطایی رخ داد!",
                IsSuccess = false
            });
        }

        [HttpPost]
        public async Task<IActionResult> VerifyUser(VerifyViewModel model)
        {
            if (ModelState.IsValid)
            {
                var user = await _userManager.Users.FirstOrDefaultAsync(user => user.PhoneNumber == model.PhoneNumber);
                if (user != null)
                {
                    if (await _userManager.IsLockedOutAsync(user))
                    {
                        return Ok(new ResultDto
                        {
                            Message = "تعداد دفعات وارد کردن کد اشتباه بیش از حد مجاز است، لطفا بعدا تلاش کنید",
                            IsSuccess = false
                        });
                    }

                    if (!string.IsNullOrEmpty(user.LoginCode) && user.LoginCode == model.Code)
                    {
                        if (user.ExpireLoginCode < DateTime.Now)
                        {
                            return Ok(new ResultDto
                            {
                                Message = "کد وارد شده منقضی شده است",
                                IsSuccess = false
                            });
                        }

                        // Confirming the phone is what lets Login move on to the password check
                        // instead of sending yet another code.
                        user.PhoneNumberConfirmed = true;
                        user.LoginCode = string.Empty;
                        // No password change saves the user here, unlike the reset flow, so this
                        // UpdateAsync is what stores the confirmation and the cleared code.
                        await _userManager.UpdateAsync(user);
                        await _userManager.ResetAccessFailedCountAsync(user);
                        // The token is issued at once, so a freshly verified user is signed in
                        // without a separate Login call.
                        var result = BuildToken(user);
                        return Ok(new ResultDto<string>
                        {
                            Message = "کاربر گرامی خوش آمدید",
                            IsSuccess = true,
                            Data = result
                        });
                    }

                    await _userManager.AccessFailedAsync(user);
                    return Ok(new ResultDto
                    {
                        Message = "کد وارد شده اشتباه است",
                        IsSuccess = false
                    });
                }

                // An unknown number is answered with 400, whereas most other outcomes here are a
                // 200 carrying a ResultDto.
                return BadRequest(new ResultDto
                {
                    Message = "شماره همراه وارد شده اشتباه است",
                    IsSuccess = false
                });
            }

            return Ok();
        }

        #endregion

        #region Login

        [HttpPost]
        public async Task<IActionResult> Login(LoginViewModel model)
        {
            if (ModelState.IsValid)
            {
                if (UserExist(model.PhoneNumber))
                {
                    var user = _userManager.Users.First(u => u.PhoneNumber == model.PhoneNumber);

                    // An unconfirmed phone gets a new two-minute code and Data "needToVerify",
                    // which tells the client to continue with VerifyUser. The password is not
                    // checked on this path.
                    if (!user.PhoneNumberConfirmed)
                    {
                        var loginCode = RandomNumberGenerator.GetInt32(100000, 999999).ToString();
                        user.LoginCode = loginCode;
                        user.ExpireLoginCode = DateTime.Now.AddMinutes(2);
                        await _userManager.UpdateAsync(user);
                        await _smsService.SendPattern(model.PhoneNumber, loginCode);
                        return Ok(new ResultDto<string>
                        {
                            Message =
                                "کاربر گرامی حساب شما غیرفعال می باشد جهت فعال سازی شماره موبایل خود را تائید کنید",
                            IsSuccess = false,
                            Data = "needToVerify"
                        });
                    }

                    // The third argument, true, turns on lockout counting. Wrong passwords add to
                    // the same failure count that the code checks use, and a locked-out user fails
                    // here too.
                    var result = await _signInManager.CheckPasswordSignInAsync(user, model.Password, true);

                    if (result.Succeeded)
                    {
                        var token = BuildToken(user);
                        return Ok(new ResultDto<string>
                        {
                            Message = "کاربر گرامی خوش آمدید",
                            IsSuccess = true,
                            Data = token
                        });
                    }

                    return Ok(new ResultDto
                    {
                        Message = "نام کاربری یا رمز عبور اشتباه است",
                        IsSuccess = false
                    });
                }

                // An unknown number gets the same message as a wrong password.
                return Ok(new ResultDto
                {
                    Message = "نام کاربری یا رمز عبور اشتباه است",
                    IsSuccess = false
                });
            }

            return Ok(model);
        }

        #endregion

        #region Resend Code

        [HttpPost]
        public async Task<IActionResult> ResendCode(ResetPasswordRequest model)
        {
            // Unknown numbers get a plain 400 with no ResultDto message.
            if (UserExist(model.PhoneNumber))
            {
                // CheckLoginCodeExpire is true while the current code is still inside its window,
                // so a new code goes out only after the old one lapses. For example, a Register
                // code blocks resends for one minute and a ResetPassword code for two.
                if (CheckLoginCodeExpire(model.PhoneNumber))
                {
                    return Ok(new ResultDto
                    {
                        Message = "کاربر گرامی کد قبلی فعال می باشد. برای دریافت کد جدید 2 دقیقه صبر کنید!",
                        IsSuccess = false
                    });
                }
                else
                {
                    var loginCode = RandomNumberGenerator.GetInt32(100000, 999999).ToString();
                    // UserExist has just matched this number, so the lookup finds the user.
                    var user = await _userManager.Users.FirstOrDefaultAsync(user =>
                        user.PhoneNumber == model.PhoneNumber);
                    user.LoginCode = loginCode;
                    // Resent codes last one minute.
                    user.ExpireLoginCode = DateTime.Now.AddMinutes(1);
                    await _smsService.SendPattern(model.PhoneNumber, loginCode);
                    await _userManager.UpdateAsync(user);
                    return Ok(new ResultDto<string>
                    {
                        Message = "کاربر گرامی کد فعال سازی برای شما ارسال شد!",
                        IsSuccess = true,
                        Data = ""
                    });
                }
            }

            return BadRequest();
        }

        #endregion

        #region Email authorization

        [HttpPost]
        public async Task<IActionResult> RegisterWithEmail(RegisterWithEmailViewModel model)
        {
            if (ModelState.IsValid)
            {
                var userExists = await UserExistEmail(model.Email);

                if (userExists)
                {
                    return Ok(new ResultDto()
                    {
                        Message = "کاربری با این ایمیل ثبت نام کرده است",
                        IsSuccess = false
                    });
                }

                var loginCode = RandomNumberGenerator.GetInt32(100000, 999999);

                // PhoneNumber is an empty string and UserName is the email. The email lookups in
                // this controller compare NormalizedEmail with the lower-cased input, which
                // matches what LowerCaseLookupNormalizer stores.
                var result = await _userManager.CreateAsync(new UserApp()
                {
                    Name = model.Name,
                    Family = model.Family,
                    PhoneNumber = "",
                    UserName = model.Email,
                    Email = model.Email,
                    NormalizedEmail = model.Email.ToLower(),
                    LoginCode = loginCode.ToString(),
                    ExpireLoginCode = DateTime.Now.AddMinutes(2)
                }, model.Password);

                if (result.Succeeded)
                {
                    // The email is sent only after CreateAsync succeeds; a failed create falls
                    // through to the generic error.
                    await _emailSender.SendEmailAsync(model.Email, "calberex ایمیل فعال سازی",
                        $@"کاربر گرامی به calberex خوش آمدید 
 کد فعال سازی شما : {loginCode} می باشد 
 calberex", false);
                    return Ok(new ResultDto()
                    {
                        Message = "عملیات با موفقیت انجام شد",
                        IsSuccess = true
                    });
                }
            }

            return Ok(new ResultDto<string>
            {
                Message = "کاربر گرامی خطایی رخ داد!",
                IsSuccess = false
            });
        }

        [HttpPost]
        public async Task<IActionResult> ResendCodeEmail(ResendEmailViewModel model)
        {
            if (ModelState.IsValid)
            {
                var user = await _userManager.Users.FirstOrDefaultAsync(user =>
                    user.NormalizedEmail == model.Email.ToLower());

                // An unknown email gets a bare 400.
                if (user is null)
                {
                    return BadRequest();
                }

                // Unlike ResendCode, a code still inside its window yields a bare 400 here. A new
                // code replaces it only once ExpireLoginCode has passed.
                if (user.ExpireLoginCode < DateTime.Now)
                {
                    var verifyCode = RandomNumberGenerator.GetInt32(100000, 999999).ToString();
                    user.LoginCode = verifyCode;
                    user.ExpireLoginCode = DateTime.Now.AddMinutes(2);
                    await _userManager.UpdateAsync(user);
                    await _emailSender.SendEmailAsync(model.Email, "calberex ایمیل فعال سازی",
                        $@"کاربر گرامی به calberex خوش آمدید 
 کد فعال سازی شما : {verifyCode} می باشد 
 calberex", false);
                    return Ok(new ResultDto()
                    {
                        Message = "عملیات با موفقیت انجام شد",
                        IsSuccess = true
                    });
                }

                return BadRequest();
            }

            return BadRequest();
        }

        [HttpPost]
        public async Task<IActionResult> VerifyEmail(VerifyWithEmailViewModel model)
        {
            if (ModelState.IsValid)
            {
                //1 - find User
                var user = await _userManager.Users.FirstOrDefaultAsync(user =>
                    user.NormalizedEmail == model.Email.ToLower());
                if (user is not null)
                {
                    // Follows the same order as VerifyUser: lockout first, then the code match,
                    // then expiry.
                    if (await _userManager.IsLockedOutAsync(user))
                    {
                        return Ok(new ResultDto
                        {
                            IsSuccess = false,
                            Message = "تعداد دفعات وارد کردن کد اشتباه بیش از حد مجاز است، لطفا بعدا تلاش کنید"
                        });
                    }

                    if (!string.IsNullOrEmpty(user.LoginCode) && user.LoginCode == model.Code)
                    {
                        if (user.ExpireLoginCode < DateTime.Now)
                        {
                            return Ok(new ResultDto
                            {
                                IsSuccess = false,
                                Message = "کد وارد شده منقضی شده است"
                            });
                        }

                        // UserVerifyEmail tests this EmailConfirmed flag, so after this step
                        // LoginWithEmail proceeds to the password check.
                        user.EmailConfirmed = true;
                        user.LoginCode = string.Empty;
                        // No password change saves the user here, so this UpdateAsync is what
                        // stores the confirmation and the cleared code.
                        await _userManager.UpdateAsync(user);
                        await _userManager.ResetAccessFailedCountAsync(user);
                        var token = BuildToken(user);
                        return Ok(new ResultDto<string>
                        {
                            Message = "کاربر گرامی خوش آمدید",
                            IsSuccess = true,
                            Data = token
                        });
                    }

                    await _userManager.AccessFailedAsync(user);
                    return Ok(new ResultDto
                    {
                        IsSuccess = false,
                        Message = "کد وارد شده اشتباه است"
                    });
                }

                // An unknown email gets a bare 400.
                return BadRequest();
            }

            return Ok();
        }

        [HttpPost]
        public async Task<IActionResult> LoginWithEmail(LoginWithEmailViewModel model)
        {
            if (ModelState.IsValid)
            {
                //1 - find user
                var user = await _userManager.Users.FirstOrDefaultAsync(user =>
                    user.NormalizedEmail == model.Email.ToLower());

                if (user is null)
                {
                    return Ok(new ResultDto()
                    {
                        Message = "ایمیل یا کلمه عبور اشتباه است",
                        IsSuccess = false
                    });
                }

                //2 - email activation
                var verifyEmail = await UserVerifyEmail(model.Email);

                // UserVerifyEmail runs a second query for this email with EmailConfirmed set,
                // rather than reading the flag from the user already loaded.
                if (verifyEmail)
                {
                    // 3 - login
                    var result = await _signInManager.CheckPasswordSignInAsync(user, model.Password, true);

                    if (result.Succeeded)
                    {
                        var token = BuildToken(user);
                        return Ok(new ResultDto<string>()
                        {
                            Message = "کاربر گرامی خوش آمدید",
                            IsSuccess = true,
                            Data = token
                        });
                    }

                    return Ok(new ResultDto()
                    {
                        Message = "ایمیل یا کلمه عبور اشتباه است",
                        IsSuccess = false
                    });
                }

                //4 - not verify 
                var verifyCode = RandomNumberGenerator.GetInt32(100000, 999999).ToString();
                // An unconfirmed email gets a new one-minute code by mail and Data
                // "needToVerifyEmail". The password is not checked before this code is sent.
                user.LoginCode = verifyCode;
                user.ExpireLoginCode = DateTime.Now.AddMinutes(1);
                await _userManager.UpdateAsync(user);

                await _emailSender.SendEmailAsync(model.Email, "calberex ایمیل فعال سازی",
                    $@"کاربر گرامی به calberex خوش آمدید 
 کد فعال سازی شما : {verifyCode} می باشد 
 calberex", false);
                return Ok(new ResultDto<string>()
                {
                    Message = "کاربر گرامی برای ورود لطفا ایمیل خود را تائیید کنید",
                    IsSuccess = false,
                    Data = "needToVerifyEmail"
                });
            }

            // An invalid model gets the same wrong-credentials message as a failed login.
            return Ok(new ResultDto()
            {
                Message = "ایمیل یا کلمه عبور اشتباه است",
                IsSuccess = false
            });
        }

        #endregion

        #region methods

        string BuildToken(UserApp user)
        {
            // The key is read from configuration on every call; if Jwt:Key is missing,
            // Encoding.GetBytes throws ArgumentNullException.
            var key = new SymmetricSecurityKey(Encoding.UTF8.GetBytes(_config["Jwt:Key"]));
            var credentials = new SigningCredentials(key, SecurityAlgorithms.HmacSha256);

            // The token carries two claims: the user name as NameIdentifier and the Identity id as
            // PrimarySid. No roles are included.
            var claims = new List<Claim>
            {
                new Claim(ClaimTypes.NameIdentifier, user.UserName),
                new Claim(ClaimTypes.PrimarySid, user.Id),
            };

            // Jwt:Issuer is passed as both issuer and audience, so validation must expect the same
            // value for each. The token expires 30 days after it is issued.
            var token = new JwtSecurityToken(_config["Jwt:Issuer"],
                _config["Jwt:Issuer"],
                claims,
                expires: DateTime.Now.AddDays(30),
                signingCredentials: credentials);

            // Serializes the token to the compact header.payload.signature string returned to the
            // client.
            return new JwtSecurityTokenHandler().WriteToken(token);
        }

        bool UserExist(string phoneNumber)
        {
            // An exact string match on PhoneNumber runs synchronously. Numbers are not normalized,
            // so different spacing or prefixes count as different numbers.
            return _userManager.Users.Any(user => user.PhoneNumber == phoneNumber);
        }

        async Task<bool> UserExistEmail(string email)
        {
            // email.ToLower uses the current culture, while the normalizer uses ToLowerInvariant;
            // the two agree for ASCII addresses.
            return await _userManager.Users.AnyAsync(user => user.NormalizedEmail == email.ToLower());
        }

        async Task<bool> UserVerifyEmail(string email)
        {
            // Returns false both for an unknown email and for a known but unconfirmed one.
            return await _userManager.Users.AnyAsync(user =>
                user.NormalizedEmail == email.ToLower() && user.EmailConfirmed);
        }

        bool CheckLoginCodeExpire(string phoneNumber)
        {
            // True while some user with this number has a deadline later than now. An expired
            // deadline, or a DateTime.MinValue left in the column, gives false.
            return _userManager.Users.Any(user => user.PhoneNumber == phoneNumber && user.ExpireLoginCode > DateTime.Now);
        }

        #endregion
    }
}
