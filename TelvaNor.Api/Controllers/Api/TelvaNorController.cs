/*
 * Serves signal records, as a full list or one by id, only to callers with a Bearer token. Both
 * actions run the same projection from the Signal table into SignalApiModel. Entry, target,
 * stop-loss, leverage and status fields are copied as stored, CreatedDate is formatted by
 * ShamsiDate.ToShamsi with the hour included, and ImageSrc becomes an absolute URL under
 * /Media/Signal/ built from the request's scheme and host.
 */
using System.Linq;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using TelvaNor.Api.Data;
using TelvaNor.Common;
using TelvaNor.Common.ViewModels.Signals;

namespace TelvaNor.Api.Controllers.Api
{
    [Route("/api/[controller]/[action]")]

    [ApiController]

    [Authorize(AuthenticationSchemes = "Bearer")]

    public class TelvaNorController : Controller
    {
        private readonly DataBaseContext _context;

        public TelvaNorController(DataBaseContext context)
        {
            _context = context;
        }


        [HttpGet]
        public IActionResult GetSignals()
        {
            // Returns the newest signal first by CreatedDate and the whole table in one response,
            // with no paging or status filter.
            var result = _context.Signal.OrderByDescending(c => c.CreatedDate).Select(s =>
                new SignalApiModel()
                {
                    Id = s.Id,
                    Title = s.Title,
                    CreatedDate = ShamsiDate.ToShamsi(s.CreatedDate, hour: true),
                    CurrentPoint = s.CurrentPoint,
                    ImageSrc = Request.Scheme + "://" + Request.Host + "/Media/Signal/" + s.ImageSrc,
                    AllowedAmount = s.AllowedAmount,
                    Description = s.Description,
                    Entry1 = s.Entry1,
                    Entry2 = s.Entry2,
                    Entry3 = s.Entry3,
                    StopLoss = s.StopLoss,
                    Target1 = s.Target1,
                    Target2 = s.Target2,
                    Target3 = s.Target3,
                    Target4 = s.Target4,
                    Target5 = s.Target5,
                    Target6 = s.Target6,
                    Lever = s.Lever,
                    SignalType = s.SignalType,
                    Status = s.Status,
                    Entry3Percent = s.Entry3Percent,
                    Entry1Percent = s.Entry1Percent,
                    Entry2Percent = s.Entry2Percent
                }).ToList();
            // Json returns a JsonResult, so the body is JSON whatever the request's Accept header
            // asks for.
            return Json(result);
        }
        [HttpGet]
        public IActionResult GetSingleSignal(int id)
        {
            // FirstOrDefault matches the projected Id after the ordering. When no signal has that
            // id, result is null and the response is a 200 whose JSON body is null.
            SignalApiModel result = _context.Signal.OrderByDescending(c => c.CreatedDate).Select(s =>
                new SignalApiModel()
                {
                    Id = s.Id,
                    Title = s.Title,
                    CreatedDate = ShamsiDate.ToShamsi(s.CreatedDate, hour: true),
                    CurrentPoint = s.CurrentPoint,
                    ImageSrc = Request.Scheme + "://" + Request.Host + "/Media/Signal/" + s.ImageSrc,
                    AllowedAmount = s.AllowedAmount,
                    Description = s.Description,
                    Entry1 = s.Entry1,
                    Entry2 = s.Entry2,
                    Entry3 = s.Entry3,
                    StopLoss = s.StopLoss,
                    Target1 = s.Target1,
                    Target2 = s.Target2,
                    Target3 = s.Target3,
                    Target4 = s.Target4,
                    Target5 = s.Target5,
                    Target6 = s.Target6,
                    Lever = s.Lever,
                    SignalType = s.SignalType,
                    Status = s.Status,
                    Entry3Percent= s.Entry3Percent,
                    Entry1Percent = s.Entry1Percent,
                    Entry2Percent = s.Entry2Percent
                }).FirstOrDefault(c=>c.Id==id);
            return Json(result);
        }

       

       

    }
}
