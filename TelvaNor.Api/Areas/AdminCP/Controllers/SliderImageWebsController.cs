/*
 * Lets administrators list, add and remove website slider images. Create stores the uploaded file
 * through ISaveFileService under the "AcademyImage" folder and saves a SliderImageWeb that holds
 * the returned file name. DeleteConfirmed removes the row and asks the same service to delete that
 * file from the same folder, so the two folder names must stay equal. Access is limited to the
 * Admin role, and the controller is hidden from API descriptions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using Microsoft.EntityFrameworkCore;
using TelvaNor.Api.Data;
using TelvaNor.Common.Entities.Applications;
using TelvaNor.Common.Entities.HomeWeb;
using TelvaNor.Common.Services.SaveFile;

namespace TelvaNor.Api.Areas.AdminCP.Controllers
{
    [Area("AdminCP")]
    [Authorize(Roles = "Admin")]
    [ApiExplorerSettings(IgnoreApi = true)]
    public class SliderImageWebsController : Controller
    {
        private readonly DataBaseContext _context;
        private readonly ISaveFileService _saveFile;

        public SliderImageWebsController(DataBaseContext context, ISaveFileService saveFile)
        {
            _context = context;
            _saveFile = saveFile;
        }
        // GET: AdminCP/SliderImageWebs
        public async Task<IActionResult> Index()
        {
            var list = await _context.WebSliderImage.ToListAsync();


            return View(list);
        }

        // GET: AdminCP/SliderImageWebs/Create
        public IActionResult Create()
        {
            return View();
        }

        // POST: AdminCP/SliderImageWebs/Create
        // To protect from overposting attacks, enable the specific properties you want to bind to.
        // For more details, see http://go.microsoft.com/fwlink/?LinkId=317598.
        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> Create([Required] IFormFile image)
        {
            // The [Required] attribute on image makes ModelState invalid when no file is posted.
            // The form is then shown again, empty, because no model is passed back to the view.
            if (ModelState.IsValid)
            {
                // UploadFile runs first, and the string it returns becomes Image. The row itself
                // is written only at SaveChangesAsync.
                _context.WebSliderImage.Add(new SliderImageWeb
                {
                    Image = _saveFile.UploadFile(new SaveFileServiceRequest()
                    {
                        File = image,
                        FolderName = "AcademyImage"
                    })
                });
                await _context.SaveChangesAsync();
                return RedirectToAction(nameof(Index));
            }
            return View();
        }
        // GET: AdminCP/SliderImageWebs/Delete/5
        public async Task<IActionResult> Delete(int? id)
        {
            if (id == null)
            {
                return NotFound();
            }

            var sliderImageWeb = await _context.WebSliderImage
                .FirstOrDefaultAsync(m => m.Id == id);
            if (sliderImageWeb == null)
            {
                return NotFound();
            }

            return View(sliderImageWeb);
        }

        // POST: AdminCP/SliderImageWebs/Delete/5
        [HttpPost, ActionName("Delete")]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> DeleteConfirmed(int id)
        {
            // FindAsync looks up the primary key. An unknown id gives null and a 404.
            var sliderImageWeb = await _context.WebSliderImage.FindAsync(id);
            if (sliderImageWeb == null)
            {
                return NotFound();
            }
            // Remove only marks the entity for deletion. The database row goes away at
            // SaveChangesAsync, which runs after the file call. Image can still be read there
            // because the entity object stays in memory.
            _context.WebSliderImage.Remove(sliderImageWeb);
            _saveFile.DeleteFIle(sliderImageWeb.Image, "AcademyImage");
            await _context.SaveChangesAsync();
            return RedirectToAction(nameof(Index));
        }

        private bool SliderImageWebExists(int id)
        {
            return _context.WebSliderImage.Any(e => e.Id == id);
        }
    }
}
