/*
 * Gives Admin and Employee users pages to list, view, create, edit, delete and advance trading
 * signals stored in the Signal set. Create, Edit and ActiveTargetAsync follow one pattern. They
 * write the change to the database, then, inside one try block, they push a notification through
 * SendNotificationAsync and send a SignalR message to the group named by the signal's Id. Failures
 * in that step are only written to the console, so the saved change stands and the user is still
 * redirected to Index. Signal images go through ISaveFileService under the "Signal" folder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.SignalR;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using TelvaNor.Api.Data;
using TelvaNor.Api.Hubs;
using TelvaNor.Common.Entities.Signals;
using TelvaNor.Common.Services.SaveFile;
using TelvaNor.Common.ViewModels.Signals;
using System.Net.Http.Json;

namespace TelvaNor.Api.Areas.AdminCP.Controllers
{
    [Area("AdminCP")]
    [Authorize(Roles = "Admin,Employee")]
    [ApiExplorerSettings(IgnoreApi = true)]
    public class TelvaNorController : Controller
    {
        private readonly DataBaseContext _context;
        private readonly ISaveFileService _saveFile;
        /// <summary>
        /// Reaches SignalR clients from outside a hub call. Messages go to groups keyed by the
        /// signal Id.
        /// </summary>
        private readonly IHubContext<SignalHub> _hubContext;
        /// <summary>
        /// Supplies the HttpClient for the push request in SendNotificationAsync.
        /// </summary>
        private readonly IHttpClientFactory _client;
        /// <summary>
        /// Read for the "Gateways:Expo" base address of the push service.
        /// </summary>
        private readonly IConfiguration _config;

        public TelvaNorController(DataBaseContext context, ISaveFileService saveFile, IHubContext<SignalHub> hubContext, IHttpClientFactory client, IConfiguration config)
        {
            _context = context;
            _saveFile = saveFile;
            _hubContext = hubContext;
            _client = client;
            _config = config;
        }

        // GET: AdminCP/TelvaNor
        public async Task<IActionResult> Index()
        {
            // Newest signals come first, ordered by CreatedDate.
            var list = await _context.Signal.OrderByDescending(c => c.CreatedDate).ToListAsync();

            return View(list);
        }

        // GET: AdminCP/TelvaNor/Details/5
        public async Task<IActionResult> Details(int? id)
        {
            if (id == null)
            {
                return NotFound();
            }

            var signal = await _context.Signal
                .FirstOrDefaultAsync(m => m.Id == id);
            if (signal == null)
            {
                return NotFound();
            }

            return View(signal);
        }

        // GET: AdminCP/TelvaNor/Create
        public IActionResult Create()
        {
            return View();
        }

        // POST: AdminCP/TelvaNor/Create
        // To protect from overposting attacks, enable the specific properties you want to bind to.
        // For more details, see http://go.microsoft.com/fwlink/?LinkId=317598.
        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> Create(AddNewSignalsViewModel request)
        {
            if (ModelState.IsValid)
            {
                // CurrentPoint is taken from the form only here. Edit never changes it, so after
                // creation only ActiveTargetAsync sets it.
                var signal = new Signal
                {
                    AllowedAmount = request.AllowedAmount,
                    CurrentPoint = request.CurrentPoint,
                    Description = request.Description,
                    Entry1 = request.Entry1,
                    Entry2 = request.Entry2,
                    Entry3 = request.Entry3,
                    SignalType = request.SignalType,
                    StopLoss = request.StopLoss,
                    Target1 = request.Target1,
                    Target2 = request.Target2,
                    Target3 = request.Target3,
                    Target4 = request.Target4,
                    Target5 = request.Target5,
                    Target6 = request.Target6,
                    Title = request.Title,
                    Lever = request.Lever,
                    Status = request.Status,
                    Entry1Percent = request.Entry1Percent,
                    Entry2Percent = request.Entry2Percent,
                    Entry3Percent = request.Entry3Percent
                };
                // The image is optional. Without a file, ImageSrc keeps its default value.
                if (request.ImageSrc != null)
                {
                    signal.ImageSrc = _saveFile.UploadFile(new SaveFileServiceRequest()
                    {
                        File = request.ImageSrc,
                        FolderName = "Signal"
                    });
                }

                _context.Signal.Add(signal);
                // Saving before notifying means signal.Id holds the stored key, which the SignalR
                // group name below is built from.
                await _context.SaveChangesAsync();
                // Both calls share one try block. If the push request throws, the SignalR message
                // is skipped too, and the redirect still happens either way.
                try
                {
                    await SendNotificationAsync("سیگنال جدید", "کاربر گرامی سیگنال جدیدی برای " + signal.Title + " قرار گرفت");
                    // For a signal with Id 42, this sends the "Create" message with the value 42
                    // to the clients in group "42".
                    await _hubContext.Clients.Groups(signal.Id.ToString()).SendAsync("Create", signal.Id);

                }
                catch (Exception exception)
                {
                    Console.WriteLine(exception.Message);
                }
                return RedirectToAction(nameof(Index));
            }
            // Invalid input shows the form again with the posted values.
            return View(request);
        }

        // GET: AdminCP/TelvaNor/Edit/5
        public async Task<IActionResult> Edit(int? id)
        {
            if (id == null)
            {
                return NotFound();
            }

            var signal = await _context.Signal.FindAsync(id);
            if (signal == null)
            {
                return NotFound();
            }
            // The view model carries the stored file name in Image, while ImageSrc on the posted
            // model is a new upload. CurrentPoint is not part of the model.
            var model = new EditNewSignalsViewModel()
            {
                AllowedAmount = signal.AllowedAmount,
                Description = signal.Description,
                Entry1 = signal.Entry1,
                Entry2 = signal.Entry2,
                Entry3 = signal.Entry3,
                Lever = signal.Lever,
                SignalType = signal.SignalType,
                StopLoss = signal.StopLoss,
                Target1 = signal.Target1,
                Target2 = signal.Target2,
                Target3 = signal.Target3,
                Target4 = signal.Target4,
                Target5 = signal.Target5,
                Target6 = signal.Target6,
                Title = signal.Title,
                Id = signal.Id,
                Image = signal.ImageSrc,
                Status = signal.Status,
                Entry1Percent = signal.Entry1Percent,
                Entry2Percent = signal.Entry2Percent,
                Entry3Percent = signal.Entry3Percent,
            };
            return View(model);
        }

        // POST: AdminCP/TelvaNor/Edit/5
        // To protect from overposting attacks, enable the specific properties you want to bind to.
        // For more details, see http://go.microsoft.com/fwlink/?LinkId=317598.
        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> Edit(int id, EditNewSignalsViewModel request)
        {
            // A route id that differs from the posted Id gets a 404 before any database lookup.
            if (id != request.Id)
            {
                return NotFound();
            }

            if (ModelState.IsValid)
            {
                // Find is the synchronous lookup, and the entity it returns is tracked. The
                // assignments below overwrite every field the form carries.
                var signal = _context.Signal.Find(request.Id);

                if (signal == null)
                {
                    return NotFound();
                }
                signal.AllowedAmount = request.AllowedAmount;
                signal.Description = request.Description;
                signal.Entry1 = request.Entry1;
                signal.Entry2 = request.Entry2;
                signal.Entry3 = request.Entry3;
                signal.Lever = request.Lever;
                signal.SignalType = request.SignalType;
                signal.StopLoss = request.StopLoss;
                signal.Target1 = request.Target1;
                signal.Target2 = request.Target2;
                signal.Target3 = request.Target3;
                signal.Target4 = request.Target4;
                signal.Target5 = request.Target5;
                signal.Target6 = request.Target6;
                signal.Title = request.Title;
                signal.Status = request.Status;
                signal.Entry1Percent = request.Entry1Percent;
                signal.Entry2Percent = request.Entry2Percent;
                signal.Entry3Percent = request.Entry3Percent;
                // With no new file, the stored name stays. Otherwise the returned name replaces
                // it, and the previous name is handed to the service as OldFileName.
                if (request.ImageSrc != null)
                {
                    signal.ImageSrc = _saveFile.UploadFile(new SaveFileServiceRequest()
                    {
                        File = request.ImageSrc,
                        FolderName = "Signal",
                        OldFileName = signal.ImageSrc
                    });
                }
                // Update marks every property of the entity as modified, so the whole row is
                // written.
                _context.Signal.Update(signal);
                await _context.SaveChangesAsync();
                try
                {
                    // The order matches Create: notify users first, then send "Update" to the
                    // signal's group. Any failure here is only logged.
                    await SendNotificationAsync("بروز رسانی سیگنال " + signal.Title, "کاربر گرامی سیگنال " + signal.Title + " بروز رسانی شد لطفا سیگنال را برسی کنید");
                    await _hubContext.Clients.Groups(signal.Id.ToString()).SendAsync("Update", signal.Id);

                }
                catch (Exception exception)
                {
                    Console.WriteLine(exception.Message);
                }
                return RedirectToAction(nameof(Index));
            }
            return View(request);
        }
        /// <summary>
        /// Records a new CurrentPoint for a signal and tells users about it. The status string is
        /// placed in both the notification title and body; for status "Target 1", the title is
        /// "Target 1" followed by fixed text.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> ActiveTargetAsync(int id, double value, string status)
        {
            var signal = await _context.Signal.FindAsync(id);

            if (signal == null)
            {
                return NotFound();
            }
            signal.CurrentPoint = value;
            // No Update call is needed here. FindAsync returns a tracked entity, and the change to
            // CurrentPoint is detected at save.
            await _context.SaveChangesAsync();
            try
            {
                await SendNotificationAsync(status + " ثبت شد", "کاربر گرامی " + status + " برای سیگنال " + signal.Title + " ثبت شد");
                // Clients get the same "Update" message they receive after Edit.
                await _hubContext.Clients.Groups(signal.Id.ToString()).SendAsync("Update", signal.Id);

            }
            catch (Exception exception)
            {
                Console.WriteLine(exception.Message);
            }
            return RedirectToAction(nameof(Index));
        }

        // GET: AdminCP/TelvaNor/Delete/5
        public async Task<IActionResult> Delete(int? id)
        {
            if (id == null)
            {
                return NotFound();
            }

            var signal = await _context.Signal
                .FirstOrDefaultAsync(m => m.Id == id);
            if (signal == null)
            {
                return NotFound();
            }

            return View(signal);
        }

        // POST: AdminCP/TelvaNor/Delete/5
        [HttpPost, ActionName("Delete")]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> DeleteConfirmed(int id)
        {
            // The image file is not deleted and subscribers are not notified.
            var signal = await _context.Signal.FindAsync(id);
            if (signal == null)
            {
                return NotFound();
            }
            _context.Signal.Remove(signal);
            await _context.SaveChangesAsync();
            return RedirectToAction(nameof(Index));
        }

        /// <summary>
        /// اطلاع رسانی به کاربر
        /// </summary>
        private async Task SendNotificationAsync(string title, string body)
        {
            // Collects the push tokens of users whose ExpireActivationTime is set and later than
            // the server's local DateTime.Now. Null tokens are dropped, so a user without a stored
            // token gets nothing. The query runs again on every call.
            var pushTokens = _context.Users.Where(c => c.ExpireActivationTime != null && c.ExpireActivationTime > DateTime.Now).Include(c => c.NotificationToken)
                .Select(c => c.NotificationToken).Select(c => c.PushToken).Where(c => c != null).ToList();



            // A new client comes from the factory on each call.
            var httpClient = _client.CreateClient();
            // Sends one JSON message whose "to" field holds the whole token list, with the default
            // sound. The URL is the configured base plus a fixed path. An empty list is still
            // posted.
            var response = await httpClient.PostAsJsonAsync(_config["Gateways:Expo"] + "/--/api/v2/push/send",
                new { to = pushTokens, sound = "default", title = title, body = body });

            // The response body is only written to the console. An HTTP error status does not
            // throw here, but a failed request throws to the caller's try block.
            var responseString = await response.Content.ReadAsStringAsync();
            System.Console.WriteLine(responseString);

        }

        private bool SignalExists(int id)
        {
            return _context.Signal.Any(e => e.Id == id);
        }
    }
}
