/*
 * Lists education videos and edits one. The Edit GET action copies the entity into
 * EditVideosViewModel. The Edit POST action writes the posted fields back, passes each file slot
 * to the save-file service together with the stored name, and saves once at the end.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.EntityFrameworkCore;
using TelvaNor.Api.Data;
using TelvaNor.Common.Services.SaveFile;
using TelvaNor.Common.ViewModels.Videos;

namespace TelvaNor.Api.Areas.AdminCP.Controllers
{
    /// <summary>
    /// Edits an education video. Files go to Media/videos and Media/coverImages, where the
    /// Education API serves them from.
    /// </summary>
    [Area("AdminCP")]
    [Authorize(Roles = "Admin,Employee")]
    [ApiExplorerSettings(IgnoreApi = true)]
    public class VideosController : Controller
    {
        private readonly DataBaseContext _context;
        private readonly ISaveFileService _saveFile;

        public VideosController(DataBaseContext context, ISaveFileService saveFile)
        {
            _context = context;
            _saveFile = saveFile;
        }

        // GET: AdminCP/Videos
        public async Task<IActionResult> Index()
        {
            // Maps category id to title so the list view can show a category name for each video's
            // LearnCategoryId.
            ViewBag.educations = await _context.LearnCategories.ToDictionaryAsync(c => c.Id, c => c.Title);
            return View(await _context.Videos.ToListAsync());
        }

        // GET: AdminCP/Videos/Edit/5
        public async Task<IActionResult> Edit(int id)
        {
            var video = await _context.Videos.FindAsync(id);
            if (video == null)
            {
                return NotFound();
            }

            // Preselects the video's current category in the drop-down.
            ViewBag.categories = new SelectList(_context.LearnCategories, "Id", "Title", video.LearnCategoryId);
            return View(new EditVideosViewModel
            {
                Id = video.Id,
                Name = video.Name,
                Description = video.Description,
                CategoryId = video.LearnCategoryId,
                VideoSrc = video.VideoSrc
            });
        }

        // POST: AdminCP/Videos/Edit/5
        [HttpPost]
        [ValidateAntiForgeryToken]
        [RequestFormLimits(ValueLengthLimit = int.MaxValue, MultipartBodyLengthLimit = int.MaxValue)]
        [DisableRequestSizeLimit]
        public async Task<IActionResult> Edit(int id, EditVideosViewModel model)
        {
            var video = await _context.Videos.FindAsync(id);
            // The route id and the posted model id must name the same video; a mismatch is
            // answered exactly like a missing video.
            if (video == null || id != model.Id)
            {
                return NotFound();
            }

            // On invalid input nothing on the entity changes and no file is written.
            if (ModelState.IsValid)
            {
                video.Name = model.Name;
                video.Description = model.Description;
                video.LearnCategoryId = model.CategoryId;
                // Without a new file the stored one is kept; a new one replaces it on disk.
                video.VideoSrc = _saveFile.UploadFile(new SaveFileServiceRequest { File = model.Video, FolderName = "videos", OldFileName = video.VideoSrc });
                // The service's return value is assigned directly, so CoverSrc becomes whatever
                // name it hands back for this request.
                video.CoverSrc = _saveFile.UploadFile(new SaveFileServiceRequest { File = model.Image, FolderName = "coverImages", OldFileName = video.CoverSrc });
                await _context.SaveChangesAsync();
                // Redirecting to the GET action reloads the saved values, so a browser refresh
                // does not resend the upload.
                return RedirectToAction(nameof(Edit), new { id });
            }

            // ViewBag does not survive between requests, so the list is rebuilt, this time
            // preselecting the posted category.
            ViewBag.categories = new SelectList(_context.LearnCategories, "Id", "Title", model.CategoryId);
            return View(model);
        }
    }
}
