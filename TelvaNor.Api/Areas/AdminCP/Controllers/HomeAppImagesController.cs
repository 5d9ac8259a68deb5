/*
 * Keeps the two app banner images in one HomeAppImages row, the first one found, and is open to
 * Admin and Employee users. GET Index copies that row's stored file names into the view model, or
 * shows an empty model when no row exists. POST Index uploads each submitted image into the
 * AppBanner folder and stores the name the save-file service returns. If there is no row yet, the
 * POST creates one.
 */
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using TelvaNor.Api.Data;
using TelvaNor.Common.Entities.Applications;
using TelvaNor.Common.Services.SaveFile;
using TelvaNor.Common.ViewModels.App;

namespace TelvaNor.Api.Areas.AdminCP.Controllers
{
    [Area("AdminCP")]
    [Authorize(Roles = "Admin,Employee")]
    [ApiExplorerSettings(IgnoreApi = true)]
    public class HomeAppImagesController : Controller
    {
        private readonly DataBaseContext _context;
        private readonly ISaveFileService _saveFile;

        public HomeAppImagesController(DataBaseContext context, ISaveFileService saveFile)
        {
            _context = context;
            _saveFile = saveFile;
        }

        // GET: AdminCP/HomeAppImages
        public async Task<IActionResult> Index()
        {
            // Only the first row is read, and both actions ignore any further rows.
            var model = _context.HomeAppImages.FirstOrDefault();
            if (model==null)
            {
                return View(new HomeAppImageViewModel());
            }
            else
            {
                var viewModel = new HomeAppImageViewModel()
                {
                    Id = model.Id,
                    BannerImageBottom = model.BannerImageBottom,
                    BannerImageTop = model.BannerImageTop
                };

                return View(viewModel);
            }
        }

        /// <summary>
        /// Both branches save and then redirect to the admin area root.
        /// </summary>
        [HttpPost]
        public async Task<IActionResult> Index(HomeAppImageViewModel model)
        {
            if (ModelState.IsValid)
            {
                var old = _context.HomeAppImages.FirstOrDefault();
                if (old!=null)
                {
                    // Only images that were submitted are replaced; an empty file field leaves the
                    // stored name as it was. The name currently stored is passed to the service
                    // along with the new file.
                    if (model.ImageTop!=null)
                    {
                        var req = new SaveFileServiceRequest()
                        {
                            File = model.ImageTop,
                            FolderName = "AppBanner",
                            OldFileName = old.BannerImageTop
                        };
                        old.BannerImageTop = _saveFile.UploadFile(req);
                    }

                    if (model.ImageBottom != null)
                    {
                        var req = new SaveFileServiceRequest()
                        {
                            File = model.ImageBottom,
                            FolderName = "AppBanner",
                            OldFileName = old.BannerImageBottom
                        };
                        old.BannerImageBottom = _saveFile.UploadFile(req);
                    }

                    // old is tracked by the context, so SaveChanges writes the changed names
                    // without a call to Update.
                    await _context.SaveChangesAsync();
                    return Redirect("/adminCp");
                }
                else
                {
                    // With no row yet, a new one is built. An image that wasn't submitted stays
                    // unset, and the row is saved even when neither image was sent.
                    var add = new HomeAppImage();
                    if (model.ImageTop != null)
                    {
                        var req = new SaveFileServiceRequest()
                        {
                            File = model.ImageTop,
                            FolderName = "AppBanner",
                        };
                        add.BannerImageTop = _saveFile.UploadFile(req);
                    }

                    if (model.ImageBottom != null)
                    {
                        var req = new SaveFileServiceRequest()
                        {
                            File = model.ImageBottom,
                            FolderName = "AppBanner",
                        };
                        add.BannerImageBottom = _saveFile.UploadFile(req);
                    }

                    _context.HomeAppImages.Add(add);
                    await _context.SaveChangesAsync();
                    return Redirect("/adminCp");
                }
            }

            // An invalid post redisplays the form with the submitted model.
            return View(model);
        }
    }
}
