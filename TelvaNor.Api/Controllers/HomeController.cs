/*
 * Serves the site's MVC home page and a few admin-only maintenance endpoints, all working through
 * the injected EF Core context and the Identity user manager. Index gathers home data, the seven
 * newest common questions, sliders and an education summary into one view model. Rep deletes every
 * user order, and SetEmp gives the Employee role to a fixed list of accounts.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using TelvaNor.Api.Data;
using TelvaNor.Common.Entities;
using TelvaNor.Common.ViewModels.HomeDatas;
using System.Diagnostics;
using System.Net.Http;
using System.Threading.Tasks;
using System.Linq;
using Newtonsoft.Json;
using Microsoft.Extensions.Logging;
using TelvaNor.Api.Models;
using TelvaNor.Common.Entities.User;
using TelvaNor.Common.ViewModels.Videos;
using TelvaNor.Common.Entities.LearnCategories;
using System.Collections.Generic;
using TelvaNor.Common.Entities.Orders;
using HtmlAgilityPack;
using System.Net.Http.Json;

namespace TelvaNor.Api.Controllers
{
    /// <summary>
    /// Keeps these actions out of API description output such as Swagger, though their routes still
    /// work.
    /// </summary>
    [ApiExplorerSettings(IgnoreApi = true)]
    public class HomeController : Controller
    {
        private readonly ILogger<HomeController> _logger;
        private readonly DataBaseContext _context;
        private readonly IHttpClientFactory _httpClient;
        private readonly UserManager<UserApp> _userManager;
        public HomeController(ILogger<HomeController> logger, DataBaseContext context,IHttpClientFactory httpClient, UserManager<UserApp> userManager)
        {
            _logger = logger;
            _context = context;
            _httpClient = httpClient;
            _userManager = userManager;
        }

        public async Task<IActionResult> Index()
        {
            // Every query runs before the null check below, so an empty HomeData table still costs
            // the full set of queries.
            HomeViewModel model = new HomeViewModel
            {
                HomeData = _context.HomeData.FirstOrDefault(),
                CommonQuestions = await _context.CommonQuestions.OrderByDescending(c => c.Id).Take(7).ToListAsync(),
                Sliders = await _context.WebSliderImage.ToListAsync(),
                
                Educations = await _context.LearnCategories.Select(c => new EducationApiModel
                {
                    CreatedTime = c.CreatedTime,
                    Id = c.Id,
                    Price = c.Price,
                    State = c.Status,
                    Title = c.Title,
                    VideosCount = c.Videos.Count
                }).ToListAsync()
                
            };
            
            // Without a HomeData row, the response is plain text instead of the view.
            if (model.HomeData == null)
            {

                return Content("homedata is empty...");
            }
            else
                return View(model);
        }

        
        [HttpGet("/rssOrders")]
        [Authorize(Roles = "Admin")]
        public async Task<IActionResult> Rep()
        {
            //ریست کردن سفارشات

            var data = _context.UserOrders.ToList();
            // All orders are loaded into memory first, so the returned count is the number of rows
            // deleted.
            _context.UserOrders.RemoveRange(data);
            _context.SaveChanges();


            return Ok("data reset orders " + data.Count);

            
        }
        [HttpGet("/ssw")]
        [Authorize(Roles = "Admin")]
        public async Task<IActionResult> SetEmp()
        {
            
          var emp=new List<UserTestModel>()
          {
              new UserTestModel()
              {
                  Eamail="EmployeeTest@example.com"
              },
              new UserTestModel()
              {
                  Eamail="EmployeeTest2@example.com"
              }
          };


           

            foreach (var item in emp)
            {
                var user=await _userManager.FindByEmailAsync(item.Eamail);
                // Emails with no matching account are skipped silently.
                if (user == null) continue;
                // A failed IdentityResult, such as for a user already in the role, is only printed
                // and does not stop the loop.
                var res=await _userManager.AddToRoleAsync(user,"Employee");
                System.Console.WriteLine(res);
                
            }
           
            return Ok("data set");
        }
       
        [ResponseCache(Duration = 0, Location = ResponseCacheLocation.None, NoStore = true)]
        public IActionResult Error()
        {
            // Uses the current Activity's id when one exists, otherwise the request's
            // TraceIdentifier.
            return View(new ErrorViewModel { RequestId = Activity.Current?.Id ?? HttpContext.TraceIdentifier });
        }
    }
}
