/*
 * Manages discount codes. Index lists active codes along with the app-wide display switch kept on
 * the first Settings row. DisabledCode lists inactive codes, and Create generates a batch of new
 * codes. Index and the toggle both call Settings.First(), so a Settings row must exist or First
 * throws.
 */
using System.Linq;
using System.Security.Cryptography;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using TelvaNor.Api.Data;
using TelvaNor.Common.Entities.Orders;
using TelvaNor.Common.ViewModels;

namespace TelvaNor.Api.Areas.AdminCP.Controllers
{
    [Area("AdminCP")]
    [Authorize(Roles = "Admin")]
    [ApiExplorerSettings(IgnoreApi = true)]
    public class DiscountController : Controller
    {
        private readonly DataBaseContext _context;

        public DiscountController(DataBaseContext context)
        {
            _context = context;
        }

        public IActionResult  Index()
        {
            var model = _context.Discounts.Where(x => x.IsActive == true).ToList();
            ViewBag.value = _context.Settings.First().ShowDiscount;
            return View(model);
        }

        public IActionResult DisabledCode()
        {
            // Include loads each inactive code's related User so the view can read it.
            var model = _context.Discounts.Where(x => x.IsActive == false).Include(x => x.User).ToList();
            return View(model);
        }
        public IActionResult Create()
        {
            return View();
        }
        [HttpPost]
        public IActionResult Create(CreateDiscount discount)
        {
            if (ModelState.IsValid)
            {
                // Count codes are added and then saved by one SaveChanges, and a Count of zero or
                // less adds nothing. GetInt32 excludes its upper bound, so each code falls between
                // 100000 and 999998 and always has six digits. For example, Count 3 and Price 50
                // create three active codes, each worth 50.
                for (int i = 0; i < discount.Count; i++)
                {
                    Discount dis = new Discount
                    {
                        Code = RandomNumberGenerator.GetInt32(100000, 999999).ToString(),
                        DiscountPrice = discount.Price,
                        IsActive = true

                    };

                    _context.Discounts.Add(dis);
                }

                _context.SaveChanges();
                return RedirectToAction("Index");
            }

            return View(discount);
        }
        

    [HttpPost]
        public IActionResult ToggleShowDiscountInApp(string value)
        {
            var settings =_context.Settings.First();
            // An HTML checkbox posts "on" when checked and nothing when unchecked, so any other
            // value, including null, turns the switch off.
            if (value=="on")
            {
                settings.ShowDiscount = true;
            }
            else
            {
                settings.ShowDiscount = false;
            }
            _context.SaveChanges();
            return RedirectToAction("Index");
        }
    }
}
