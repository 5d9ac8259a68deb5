/*
 * Turns package and education purchases into database orders and carries them through an external
 * payment gateway. ChargeAccount and BuyEducation first save an unfinished UserOrder or
 * VideoOrder, so that its generated id can be sent as order_id when a transaction token is
 * requested, and then return a payment link built from the returned trans_id. The gateway calls
 * VerifyPackage or VerifyEducation anonymously with that order_id and trans_id. Each of these
 * sends the expected amount to the verify endpoint and, on code 0, finalizes the order and grants
 * access: extra activation days for a package, a UserInVideos row for an education. The class
 * derives from Controller so the callbacks can render the PaymentStatus view.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json.Linq;
using TelvaNor.Api.Data;
using TelvaNor.Api.Models;
using TelvaNor.Common.Dto;
using TelvaNor.Common.Entities.Orders;
using TelvaNor.Common.Entities.Packages;
using TelvaNor.Common.Entities.User;
using TelvaNor.Common.ViewModels.Users;
using System;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;

namespace TelvaNor.Api.Controllers.Api
{
    [ApiController]
    [Route("/api/[controller]/[action]")]
    [Authorize(AuthenticationSchemes = "Bearer")]
    public class OrderController : Controller
    {
        private readonly DataBaseContext _context;
        private readonly UserManager<UserApp> _userManager;
        private readonly IHttpClientFactory _httpClient;
        private readonly IConfiguration _config;
        /// <summary>
        /// Sent as api_key in every token and verify request; the X-API-KEY header is added to each
        /// client separately.
        /// </summary>
        private const string ApiKey = "<payment-gateway-api-key>";

        public OrderController(DataBaseContext context, UserManager<UserApp> userManager, IHttpClientFactory httpClient, IConfiguration config)
        {
            _context = context;
            _userManager = userManager;
            _httpClient = httpClient;
            _config = config;
        }

        /// <summary>
        /// Free packages are activated at once and answer Data "FREE". Paid ones return a gateway
        /// payment link in Data, and activation waits for VerifyPackage.
        /// </summary>
        [HttpPost]
        public async Task<IActionResult> ChargeAccount(ChargeAccountViewModel model)
        {

            #region Request Body
            //{
            //    "PackageId" : 1,
            //    "CallBackUrl" : "هدایت کاربر به این سایت برای نمایش پیام سفارش"
            //}
            //{
            //     "message" : "" || null,
            //     "isSuccess" : false || true,
            //     "data" : "FREE" || "PayLink"
            //}
            #endregion

            if (model == null) 
                return BadRequest(new ResultDto()
                {
                    //Content of Error
                    IsSuccess = false,
                    Message = "کاربر گرامی لطفا یک پکیج را انتخاب کنید"
                });

            var package = _context.Packages.FirstOrDefault(p => p.Id == model.PackageId);
            
            if (package is null)
                return BadRequest(new ResultDto()
                {
                    IsSuccess = false,
                    Message = "کاربر گرامی پکیجی یافت نشد"
                });

            // FinishDate is provisional here; a successful verification recomputes it from the
            // time of verification.
            var userOrder = new UserOrder()
            {
                CreatedDate = DateTime.Now,
                FinishDate = DateTime.Now.AddDays(package.DayCount),
                IsFinally = false,
                PackageId = package.Id,
                TransActionId = "",
                CallBackUrl = model.CallBackUrl,
            };

            //check if package is Free
            if (package.Price == 0)
            {
                
                //check if user can active this package
                var canActivePackage = _context.UserOrders.Any(c => c.UserAppId == GetUserId() && c.PackageId == package.Id);
                
                // Any earlier order for this package by this user, paid or unfinished, blocks
                // activating a free package again.
                if (canActivePackage)
                {

                    return BadRequest(new ResultDto()
                    {
                        IsSuccess = false,
                        Message = "پکیج های رایگان تنها یکبار قابل فعال سازی هستند"
                    });
                }

                userOrder.UserAppId = GetUserId();
                userOrder.IsFinally = true;
                
                var user = await GetUser(GetUserId());

                // Days stack onto the remaining time: a user whose activation ends in 10 days has
                // 40 days left after a 30-day package, and with no date set, counting starts now.
                user.ExpireActivationTime = (user.ExpireActivationTime ?? DateTime.Now).AddDays(package.DayCount);
                
                await _userManager.UpdateAsync(user);

                // The free order is stored already finalized, so VerifyPackage would answer
                // BadRequest for it.
                _context.UserOrders.Add(userOrder);
                await _context.SaveChangesAsync();

                return Ok(new ResultDto<string>()
                {
                    IsSuccess = true,
                    Message = "عملیات با موفقیت انجام شد",
                    Data = "FREE"
                });
            }

            userOrder.UserAppId = GetUserId();
            
            _context.UserOrders.Add(userOrder);
            // Saving before the gateway call gives the order the id sent as order_id, which
            // VerifyPackage later uses to find it.
            _context.SaveChanges();

            var client = _httpClient.CreateClient();

            client.DefaultRequestHeaders.Add("X-API-KEY", "<payment-gateway-header-key>");

            var url = _config["Gateways:NextPay"] + "/nx/gateway/token";

            // The amount is the package price unchanged, and VerifyPackage sends the same
            // Package.Price when verifying.
            var message = await client.PostAsJsonAsync(url, new {
                api_key = ApiKey,
                order_id = userOrder.Id,
                amount = package.Price,
                callback_uri = "https://academy.example/VerifyPackage",
                currency = "IRT",
                customer_phone = this.User.Claims.First().Value
            });

            var r = await message.Content.ReadAsStringAsync();
            
            // Only trans_id is read from the gateway reply; it completes the payment link returned
            // to the client.
            var res = JObject.Parse(r);

            return Ok(new ResultDto<string>()
            {
                Message = "عملیات با موفقیت انجام شد",
                IsSuccess = true,
                Data = _config["Gateways:NextPay"] + "/nx/gateway/payment/" + res["trans_id"]
            });
        }

        /// <summary>
        /// Anonymous gateway callback at the site root; it answers BadRequest unless both trans_id
        /// and np_status are present.
        /// </summary>
        [HttpGet("/VerifyPackage")]
        [AllowAnonymous]
        public async Task<IActionResult> VerifyPackage(string trans_id, int order_id, string np_status,int amount)
        {
            #region Request Body
            //np_status => response status
            //trans_id => Code of message
            //order_id => Order Id of UserOrder Table
            //amount => price of package
            #endregion


            if (!string.IsNullOrEmpty(trans_id) && !string.IsNullOrEmpty(np_status))
            {

                // Package is loaded with the order because its Price and DayCount are needed for
                // verification and activation.
                var order = _context.UserOrders.Include(u => u.Package).FirstOrDefault(u => u.Id == order_id);

                // A finalized order answers BadRequest, so a repeated callback cannot add the
                // package days a second time.
                if (order == null || order.IsFinally)
                {
                    return BadRequest();
                }

                var client = _httpClient.CreateClient();

                client.DefaultRequestHeaders.Add("X-API-KEY", "<payment-gateway-header-key>");
                
                var url = _config["Gateways:NextPay"] + "/nx/gateway/verify";

                var message = await client.PostAsJsonAsync(url,new {
                    api_key = ApiKey,
                    trans_id = trans_id,
                    amount = order.Package.Price
                });

                var r = await message.Content.ReadAsStringAsync();
                
                var res = JObject.Parse(r);

                // Code 0 in the verify reply means the payment is confirmed; any other code leads
                // to the failure view and leaves the order unfinished.
                if (res["code"].ToString() == "0") //success
                {
                    order.IsFinally = true;

                    // The end date is reset to count from the confirmed payment, e.g. now plus 30
                    // days for a 30-day package.
                    order.FinishDate = DateTime.Now.AddDays(order.Package.DayCount);

                    order.TransActionId = trans_id;

                    await _context.SaveChangesAsync();

                    var user = await GetUser(order.UserAppId);

                    // Same stacking as for free packages: remaining days are extended, or counting
                    // starts now when no expiry is set.
                    user.ExpireActivationTime = (user.ExpireActivationTime ?? DateTime.Now).AddDays(order.Package.DayCount);

                    //Update Expire Activation for user
                    await _userManager.UpdateAsync(user);

                    // The PaymentStatus view receives the order's CallBackUrl with status=success
                    // and a message appended as query parameters.
                    return View("PaymentStatus", new PaymentStatus()
                    {
                        Status = true,
                        Url = order.CallBackUrl + "?status=success&message=عملیات با موفقیت انجام شد"
                    });
                }


                return View("PaymentStatus", new PaymentStatus()
                {
                    Status = false,
                    Url = order.CallBackUrl + "?status=error&message=عملیات با خطا مواجه شد"
                });
            }

            return BadRequest();
        }
        
        /// <summary>
        /// Creates an unfinished VideoOrder for one education, applies an optional discount code
        /// and returns a payment link; access is granted only in VerifyEducation.
        /// </summary>
        [HttpPost]
        public async Task<IActionResult> BuyEducation(RequestBuyEducationApiModel model)
        {
            var education = await _context.LearnCategories.FindAsync(model.EducationId);

            if (education == null)
            {
                //not found education
                return Ok(new ResultDto()
                {
                    Message = "کاربر گرامی آموزش یافت نشد",
                    IsSuccess = false
                });
            }

            long discountPrice = 0;

            var discount = _context.Discounts.FirstOrDefault(s => s.Code == model.DiscountCode);
            
            // Only a supplied code that matches no discount is rejected; a request with no code
            // goes on.
            if (discount == null && !string.IsNullOrEmpty(model.DiscountCode))
            {
                return Ok(new ResultDto()
                {
                    Message = "کاربر گرامی کد وارد شده اشتباه است",
                    IsSuccess = false
                });
            }
            
            // A zero-value active discount lets the steps below handle "no discount" the same way
            // as a real one.
            if(discount == null)
            {
                discount = new Discount()
                {
                    IsActive = true,
                    DiscountPrice = 0
                };
            }

            // An inactive discount is accepted but takes nothing off, so the full price is
            // charged.
            if (discount.IsActive)
            {
                discountPrice = discount.DiscountPrice;
            }
            
            // The discount code is stored on the order, as an empty string when absent, so
            // VerifyEducation can look it up and compute the amount again.
            var videoOrder = new VideoOrder()
            {
                CreatedDate = DateTime.Now,
                IsFinally = false,
                LearnCategoryId = model.EducationId,
                TransActionId = "",
                CallBackUrl = model.CallBackUrl,
                DiscountCode = model.DiscountCode ?? "",
            };

            videoOrder.UserAppId = GetUserId();
            
            _context.VideoOrders.Add(videoOrder);
            // Saved before the gateway call so the generated id can be sent as order_id.
            await _context.SaveChangesAsync();

            var client = _httpClient.CreateClient();

            client.DefaultRequestHeaders.Add("X-API-KEY", "<payment-gateway-header-key>");

            var url = _config["Gateways:NextPay"] + "/nx/gateway/token";

            // Example: a price of 500000 with an active 100000 discount requests 400000;
            // VerifyEducation must reach the same figure for the verify call.
            var message = await client.PostAsJsonAsync(url, new {
                api_key = ApiKey,
                order_id = videoOrder.Id,
                amount = education.Price - discountPrice ,
                callback_uri = "https://academy.example/VerifyEducation",
                currency = "IRT",
                customer_phone = User.Claims.First().Value
            });

            var r = await message.Content.ReadAsStringAsync();
            
            var res =  JObject.Parse(r);

            return Ok(new ResultDto<string>()
            {
                Message = "عملیات با موفقیت انجام شد",
                IsSuccess = true,
                Data = _config["Gateways:NextPay"] + "/nx/gateway/payment/" + res["trans_id"]
            });

        }

        /// <summary>
        /// Anonymous gateway callback. Like VerifyPackage it needs trans_id and np_status and
        /// answers BadRequest for unknown or finalized orders; on success it grants the education
        /// and uses up the discount.
        /// </summary>
        [HttpGet("/VerifyEducation")]
        [AllowAnonymous]
        public async Task<IActionResult> VerifyEducation(string trans_id, int order_id, string np_status,int amount)
        {
            if (!string.IsNullOrEmpty(trans_id) && !string.IsNullOrEmpty(np_status))
            {
                var order = _context.VideoOrders.FirstOrDefault(u => u.Id == order_id);

                if (order == null || order.IsFinally)
                {
                    return BadRequest();
                }

                var education = await _context.LearnCategories.FindAsync(order.LearnCategoryId);

                if (education == null)
                {
                    return BadRequest();
                }

                long orderDiscountPrice = 0;

                // The verify amount is rebuilt from the education's current price and the
                // discount's current state; it equals the amount sent at purchase as long as
                // neither has changed.
                var orderDiscount = _context.Discounts.FirstOrDefault(d => d.Code == order.DiscountCode);

                if (orderDiscount != null && orderDiscount.IsActive)
                {
                    orderDiscountPrice = orderDiscount.DiscountPrice;
                }

                var client = _httpClient.CreateClient();

                client.DefaultRequestHeaders.Add("X-API-KEY", "<payment-gateway-header-key>");

                
                var url = _config["Gateways:NextPay"] + "/nx/gateway/verify";

                var message = await client.PostAsJsonAsync(url,new {
                    api_key = ApiKey,
                    trans_id = trans_id,
                    amount = education.Price - orderDiscountPrice
                });

                var r = await message.Content.ReadAsStringAsync();
                
                var res = JObject.Parse(r);

                // On success the order is marked finished with the gateway's trans_id; these
                // changes are saved by the next SaveChangesAsync.
                if (res["code"].ToString() == "0") //success
                {
                    order.IsFinally = true;
                    order.TransActionId = trans_id;

                    // The discount is deactivated and tied to the buyer, so the code takes nothing
                    // off any later purchase.
                    var discount = _context.Discounts.FirstOrDefault(d=>d.Code == order.DiscountCode);

                    if (discount != null)
                    {
                        discount.IsActive = false;
                        discount.UserId = order.UserAppId;

                        await _context.SaveChangesAsync();
                    }

                    // The UserInVideos row is what the video endpoints check before revealing
                    // sources for this education.
                    var userInVideo = new UserInVideos()
                    {
                        UserId = order.UserAppId,
                        LearnCategoryId = order.LearnCategoryId,
                    };

                    _context.UserInVideos.Add(userInVideo);
                    await _context.SaveChangesAsync();

                    return View("PaymentStatus", new PaymentStatus()
                    {
                        Status = true,
                        Url = order.CallBackUrl + "?status=success&message=عملیات با موفقیت انجام شد"
                    });
                }


                // Failure leaves the order unfinished, so a later callback for it is still
                // processed.
                return View("PaymentStatus", new PaymentStatus()
                {
                    Status = false,
                    Url = order.CallBackUrl + "?status=error&message=عملیات با خطا مواجه شد"
                });
            }

            return BadRequest();
        }

        #region Action for Bitrah Crypto

        /// <summary>
        /// Creates an unfinished VideoOrder like BuyEducation, but requests an order from the URL
        /// configured under Gateways:Bitrah at the full education price; the discount code is only
        /// stored on the order.
        /// </summary>
        [HttpPost]
        public async Task<IActionResult> BuyWithCrypto(RequestBuyEducationApiModel model)
        {

            var education = await _context.LearnCategories.FindAsync(model.EducationId);

            if (education == null)
                return Ok(new ResultDto()
                {
                    Message = "کاربر گرامی آموزش یافت نشد",
                    IsSuccess = false
                });

            var videoOrder = new VideoOrder()
            {
                CreatedDate = DateTime.Now,
                IsFinally = false,
                LearnCategoryId = model.EducationId,
                TransActionId = "",
                CallBackUrl = model.CallBackUrl,
                DiscountCode = model.DiscountCode ?? ""
            };

            videoOrder.UserAppId = GetUserId();
            
            _context.VideoOrders.Add(videoOrder);
            await _context.SaveChangesAsync();

            var client = _httpClient.CreateClient();

            client.DefaultRequestHeaders.Add("X-API-KEY", "<payment-gateway-header-key>");

            var url = _config["Gateways:Bitrah"] + "/api/v1/order/submit/wr";

            // The callback URI points at VerifyEducation, so completion follows the same
            // verification path as BuyEducation.
            var message = await client.PostAsJsonAsync(url, new {
                api_key = ApiKey,
                order_id = videoOrder.Id,
                amount = education.Price ,
                callback_uri = "https://academy.example/VerifyEducation",
                currency = "IRT",
                customer_phone = User.Claims.First().Value
            });

            var r = await message.Content.ReadAsStringAsync();
            
            var res =  JObject.Parse(r);

            return Ok(new ResultDto<string>()
            {
                Message = "عملیات با موفقیت انجام شد",
                IsSuccess = true,
                Data = _config["Gateways:NextPay"] + "/nx/gateway/payment/" + res["trans_id"]
            });
        }
        
        #endregion
        
        /// <summary>
        /// The user id is the value of the caller's second claim; ElementAt throws when there are
        /// fewer than two claims.
        /// </summary>
        private string GetUserId()
        {
            return this.User.Claims.ElementAt(1).Value;
        }

        /// <summary>
        /// Looks the user up through UserManager, so callers save their changes with UpdateAsync
        /// rather than through the DbContext.
        /// </summary>
        private async Task<UserApp> GetUser(string userId)
        {
            return await _userManager.FindByIdAsync(userId);
        }
    }
}
