/*
 * Serves admin-area pages that list, show, create, edit and delete VideoTv records, each linked to
 * a video category. The Create and Edit POSTs send uploaded video and cover-image files to the
 * save-file service under the folder names "VideoTv" and "VideoTvCoverImages". They store the
 * strings it returns in VideoSrc and Image, and the delete POST passes those same strings and
 * folder names back to remove the files. Form actions fill ViewBag.Categories with a category
 * SelectList, and the POSTs refill it whenever validation fails so the form can be shown again.
 */
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.EntityFrameworkCore;
using TelvaNor.Api.Data;
using TelvaNor.Common.Entities.Applications;
using TelvaNor.Common.Services.SaveFile;
using TelvaNor.Common.ViewModels.App;

namespace TelvaNor.Api.Areas.AdminCP.Controllers
{
    /// <summary>
    /// Routed under the AdminCP area, open only to users in the Admin or Employee role, and kept
    /// out of API explorer output.
    /// </summary>
    [Area("AdminCP")]
    [Authorize(Roles = "Admin,Employee")]
    [ApiExplorerSettings(IgnoreApi = true)]
    public class VideoTvsController : Controller
    {
        private readonly DataBaseContext _context;
        private readonly ISaveFileService _saveFile;

        public VideoTvsController(DataBaseContext context,ISaveFileService saveFile)
        {
            _context = context;
            _saveFile = saveFile;
        }

        // GET: AdminCP/VideoTvs
        public async Task<IActionResult> Index()
        {
            // Include loads each record's VideoCategory in the same query, so the list view can
            // show category data without extra queries.
            var dataBaseContext = _context.VideoTvs.Include(v => v.VideoCategory);
            return View(await dataBaseContext.ToListAsync());
        }

        // GET: AdminCP/VideoTvs/Details/5
        public async Task<IActionResult> Details(int? id)
        {
            if (id == null)
            {
                return NotFound();
            }

            // FirstOrDefaultAsync with Include is used here rather than FindAsync, because
            // FindAsync cannot eagerly load the VideoCategory navigation.
            var videoTv = await _context.VideoTvs
                .Include(v => v.VideoCategory)
                .FirstOrDefaultAsync(m => m.Id == id);
            if (videoTv == null)
            {
                return NotFound();
            }

            return View(videoTv);
        }

        // GET: AdminCP/VideoTvs/Create
        public IActionResult Create()
        {
            // Id becomes each option's value and Name its text; the view reads the list from
            // ViewBag.Categories.
            ViewBag.Categories = new SelectList(_context.VideoCategories, "Id", "Name");
            return View();
        }

        // POST: AdminCP/VideoTvs/Create
        [HttpPost]
        [ValidateAntiForgeryToken]
        [RequestFormLimits(ValueLengthLimit = int.MaxValue, MultipartBodyLengthLimit = int.MaxValue)]
        [DisableRequestSizeLimit()]
        public async Task<IActionResult> Create( AddVideoTvViewModel model)
        {
            // The size-limit attributes above lift the form and body limits so large video uploads
            // reach this action. Files are uploaded only when validation passes.
            if (ModelState.IsValid)
            {
                var videoTv = new VideoTv
                {
                    Title = model.Title,
                    Description = model.Description,
                    VideoSrc =
                        _saveFile.UploadFile(new SaveFileServiceRequest{File = model.File,FolderName = "VideoTv"}),
                    Image = _saveFile.UploadFile(new SaveFileServiceRequest{File = model.Image,FolderName = "VideoTvCoverImages"}),
                    VideoCategoryId = model.VideoCategoryId
                };
                _context.Add(videoTv);
                await _context.SaveChangesAsync();
                return RedirectToAction(nameof(Index));
            }
            // The fourth argument preselects the category the user had chosen when the form is
            // redisplayed with errors.
            ViewBag.Categories = new SelectList(_context.VideoCategories, "Id", "Name",model.VideoCategoryId);
            return View(model);
        }

        // GET: AdminCP/VideoTvs/Edit/5
        public async Task<IActionResult> Edit(int? id)
        {
            if (id == null)
            {
                return NotFound();
            }

            // FindAsync looks up by primary key and may return an already tracked entity; the
            // category is not loaded because the form only needs its id.
            var videoTv = await _context.VideoTvs.FindAsync(id);
            if (videoTv == null)
            {
                return NotFound();
            }
            // ImageSrc and VideoSrc carry the current stored values so the view can show them. The
            // upload fields stay null until the user posts new files.
            var model = new EditVideoTvViewModel
            {
                VideoCategoryId = videoTv.VideoCategoryId,
                Description = videoTv.Description,
                Id = videoTv.Id,
                ImageSrc = videoTv.Image,
                VideoSrc = videoTv.VideoSrc,
                Title = videoTv.Title
            };
            ViewBag.Categories = new SelectList(_context.VideoCategories, "Id", "Name",videoTv.VideoCategoryId);
            return View(model);
        }

        // POST: AdminCP/VideoTvs/Edit/5
        [HttpPost]
        [ValidateAntiForgeryToken]
        [RequestFormLimits(ValueLengthLimit = int.MaxValue, MultipartBodyLengthLimit = int.MaxValue)]
        [DisableRequestSizeLimit()]
        public async Task<IActionResult> Edit(int id,  EditVideoTvViewModel model)
        {
            // The route id must equal the posted model.Id. For example, posting model.Id 7 to
            // Edit/5 returns NotFound even if record 7 exists.
            var videoTv = await _context.VideoTvs.FindAsync(model.Id);
            if (id != model.Id)
            {
                return NotFound();
            }

            if (videoTv == null)
            {
                return NotFound();
            }

            if (ModelState.IsValid)
            {
                try
                {
                    videoTv.Description = model.Description;
                    videoTv.Title = model.Title;
                    videoTv.VideoCategoryId = model.VideoCategoryId;
                    // A null File keeps the existing VideoSrc, so editing text fields alone does
                    // not require re-uploading.
                    if (model.File != null)
                    {
                        videoTv.VideoSrc = _saveFile.UploadFile(new SaveFileServiceRequest
                            { File = model.File, FolderName = "VideoTv" });
                    }

                    if (model.Image != null)
                    {
                        videoTv.Image = _saveFile.UploadFile(new SaveFileServiceRequest
                            { File = model.Image, FolderName = "VideoTvCoverImages" });
                    }
                    _context.Update(videoTv);
                    await _context.SaveChangesAsync();
                }
                catch (DbUpdateConcurrencyException)
                {
                    // A concurrency failure on a row that no longer exists becomes NotFound; any
                    // other concurrency failure is rethrown unchanged.
                    if (!VideoTvExists(model.Id))
                    {
                        return NotFound();
                    }
                    throw;
                }
                return RedirectToAction(nameof(Index));
            }
            ViewBag.Categories = new SelectList(_context.VideoCategories, "Id", "Name",model.VideoCategoryId);
            return View(model);
        }

        // GET: AdminCP/VideoTvs/Delete/5
        public async Task<IActionResult> Delete(int? id)
        {
            if (id == null)
            {
                return NotFound();
            }

            var videoTv = await _context.VideoTvs
                .Include(v => v.VideoCategory)
                .FirstOrDefaultAsync(m => m.Id == id);
            if (videoTv == null)
            {
                return NotFound();
            }

            return View(videoTv);
        }

        // POST: AdminCP/VideoTvs/Delete/5
        [HttpPost, ActionName("Delete")]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> DeleteConfirmed(int id)
        {
            // The id comes from the route of the confirmation form; a record already gone yields
            // NotFound rather than an exception.
            var videoTv = await _context.VideoTvs.FindAsync(id);
            if (videoTv == null)
            {
                return NotFound();
            }
            // Remove only marks the entity; the row is deleted when SaveChangesAsync runs after
            // both stored files are handed to the service.
            _context.VideoTvs.Remove(videoTv);
            _saveFile.DeleteFIle(videoTv.Image,"VideoTvCoverImages");
            _saveFile.DeleteFIle(videoTv.VideoSrc,"VideoTv");
            await _context.SaveChangesAsync();
            return RedirectToAction(nameof(Index));
        }

        /// <summary>
        /// Used only by the concurrency handler in Edit. It issues a synchronous existence query
        /// against the database.
        /// </summary>
        private bool VideoTvExists(int id)
        {
            return _context.VideoTvs.Any(e => e.Id == id);
        }
    }
}
