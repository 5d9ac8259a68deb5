/*
 * Gives Admin and Employee users pages to manage the app's TV slider entries. Each entry is an
 * uploaded image plus NavigateTo and Params values, stored in TvSliderImages. Images are saved
 * through ISaveFileService in the "Slider" folder. Create stores the returned file name, and Edit
 * swaps it only when a new file is posted, passing the old name along. Edit also answers with a
 * 404 when the row disappears during a save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.EntityFrameworkCore;
using TelvaNor.Api.Data;
using TelvaNor.Api.Hubs;
using TelvaNor.Common.Entities.Applications;
using TelvaNor.Common.Entities.Signals;
using TelvaNor.Common.Services.SaveFile;
using TelvaNor.Common.ViewModels.App;

namespace TelvaNor.Api.Areas.AdminCP.Controllers
{
    [Area("AdminCP")]
    [Authorize(Roles = "Admin,Employee")]
    [ApiExplorerSettings(IgnoreApi = true)]
    public class TvSliderController : Controller
    {
        private readonly DataBaseContext _context;
        private readonly ISaveFileService _saveFile;

        public TvSliderController(DataBaseContext context, ISaveFileService saveFile)
        {
            _context = context;
            _saveFile = saveFile;
        }

        // GET: AdminCP/TvSlider
        public async Task<IActionResult> Index()
        {
            // Returns every slide with no ordering applied, so the database decides the order.
            return View(await _context.TvSliderImages.ToListAsync());
        }

        // GET: AdminCP/TvSlider/Details/5
        public async Task<IActionResult> Details(int? id)
        {
            if (id == null)
            {
                return NotFound();
            }

            // A missing row yields null, which becomes a 404.
            var tvSliderImage = await _context.TvSliderImages
                .FirstOrDefaultAsync(m => m.Id == id);
            if (tvSliderImage == null)
            {
                return NotFound();
            }

            return View(tvSliderImage);
        }

        // GET: AdminCP/TvSlider/Create
        public IActionResult Create()
        {
            return View();
        }

        // POST: AdminCP/TvSlider/Create
        // To protect from overposting attacks, enable the specific properties you want to bind to.
        // For more details, see http://go.microsoft.com/fwlink/?LinkId=317598.
        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> Create(AddSliderViewModel model)
        {
            // When validation fails, the posted model is shown again, and no file has been stored
            // yet.
            if (ModelState.IsValid)
            {
                // The generic Add picks the TvSliderImage set from the entity type. The upload
                // happens before the row is saved, and Image holds the name UploadFile returns.
                _context.Add(new TvSliderImage()
                {
                    Image = _saveFile.UploadFile(new SaveFileServiceRequest()
                    {
                        File = model.Image,
                        FolderName = "Slider"
                    }),
                    NavigateTo = model.NavigateTo,
                    Params = model.Params
                });
                await _context.SaveChangesAsync();
                return RedirectToAction(nameof(Index));
            }
            return View(model);
        }
        // GET: AdminCP/TvSlider/Edit/5
        public async Task<IActionResult> Edit(int? id)
        {
            if (id == null)
            {
                return NotFound();
            }

            var slideImage = await _context.TvSliderImages.FindAsync(id);
            if (slideImage == null)
            {
                return NotFound();
            }
            // ImageSrc carries the stored file name for display. Image on the posted model is kept
            // for a replacement upload.
            var model = new EditSliderViewModel()
            {
                Id = slideImage.Id,
                ImageSrc = slideImage.Image,
                NavigateTo = slideImage.NavigateTo,
                Params = slideImage.Params
            };
            return View(model);
        }

        // POST: AdminCP/TvSlider/Edit/5
        // To protect from overposting attacks, enable the specific properties you want to bind to.
        // For more details, see http://go.microsoft.com/fwlink/?LinkId=317598.
        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> Edit(int id, EditSliderViewModel model)
        {
            // The entity is loaded by the posted Id before the ids are compared, so both a
            // mismatch and an unknown Id give a 404.
            var update = await _context.TvSliderImages.FindAsync(model.Id);
            if (id != model.Id || update == null)
            {
                return NotFound();
            }

            if (ModelState.IsValid)
            {
                try
                {
                    update.Params = model.Params;
                    update.NavigateTo = model.NavigateTo;
                    // Without a new file, the current name is kept. With one, the returned name
                    // replaces it, and the old name goes to the service as OldFileName.
                    if (model.Image != null)
                    {
                        update.Image = _saveFile.UploadFile(new SaveFileServiceRequest()
                        {
                            File = model.Image,
                            FolderName = "Slider",
                            OldFileName = update.Image
                        });
                    }
                    _context.Update(update);
                    await _context.SaveChangesAsync();
                }
                catch (DbUpdateConcurrencyException)
                {
                    // A concurrency error on save becomes a 404 when the row no longer exists. Any
                    // other cause is rethrown.
                    if (!TvSliderImageExists(model.Id))
                    {
                        return NotFound();
                    }
                    else
                    {
                        throw;
                    }
                }
                return RedirectToAction(nameof(Index));
            }
            return View(model);
        }

        // GET: AdminCP/TvSlider/Delete/5
        public async Task<IActionResult> Delete(int? id)
        {
            if (id == null)
            {
                return NotFound();
            }

            var tvSliderImage = await _context.TvSliderImages
                .FirstOrDefaultAsync(m => m.Id == id);
            if (tvSliderImage == null)
            {
                return NotFound();
            }

            return View(tvSliderImage);
        }

        // POST: AdminCP/TvSlider/Delete/5
        [HttpPost, ActionName("Delete")]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> DeleteConfirmed(int id)
        {
            // The slide's image file is left in the "Slider" folder.
            var tvSliderImage = await _context.TvSliderImages.FindAsync(id);
            if (tvSliderImage == null)
            {
                return NotFound();
            }
            _context.TvSliderImages.Remove(tvSliderImage);
            await _context.SaveChangesAsync();
            return RedirectToAction(nameof(Index));
        }

        /// <summary>
        /// Used by Edit after a concurrency error to tell a deleted row apart from other failures.
        /// </summary>
        private bool TvSliderImageExists(int id)
        {
            return _context.TvSliderImages.Any(e => e.Id == id);
        }
    }
}
