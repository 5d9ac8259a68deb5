/*
 * Edits the single HomeData row that holds the home page's texts, images and video. GET Index
 * copies the Id and every text field of the first row into HomeDataViewModel, or shows an empty
 * model when no row exists. POST Index copies the form's texts back and passes each image through
 * the save-file service into the AcademyImage folder. It then updates the existing row or adds a
 * new one. Admin and Employee users can use both actions, and the POST also needs an antiforgery
 * token.
 */
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using TelvaNor.Api.Data;
using TelvaNor.Common.Entities.HomeWeb;
using TelvaNor.Common.Services.SaveFile;
using TelvaNor.Common.ViewModels.HomeDatas;

namespace TelvaNor.Api.Areas.AdminCP.Controllers
{
    [Area("AdminCP")]
    [Authorize(Roles = "Admin,Employee")]
    [ApiExplorerSettings(IgnoreApi = true)]
    public class HomeManagmentController : Controller
    {
        private readonly DataBaseContext _context;
        private readonly ISaveFileService _saveFile;

        public HomeManagmentController(DataBaseContext context, ISaveFileService saveFile)
        {
            _context = context;
            _saveFile = saveFile;
        }

        public IActionResult Index()
        {
            // The view model starts empty, so with no stored row the form opens blank.
            HomeDataViewModel viewModel = new HomeDataViewModel();

            // Only the first row is read. Stored image and video names aren't copied, because the
            // view model's fields with those names carry uploaded files.
            var model =_context.HomeData.FirstOrDefault();
            if (model == null) return View(viewModel);

            viewModel.Id = model.Id;
            viewModel.Title = model.Title;
            viewModel.Description = model.Description;
            viewModel.TitleSec1 = model.TitleSec1;
            viewModel.Sec1TitleItem1 = model.Sec1TitleItem1;
            viewModel.Sec1DescriptionItem1 = model.Sec1DescriptionItem1;
            viewModel.Sec1TitleItem2 = model.Sec1TitleItem2;
            viewModel.Sec1DescriptionItem2 = model.Sec1DescriptionItem2;
            viewModel.Sec1TitleItem3 = model.Sec1TitleItem3;
            viewModel.Sec1DescriptionItem3 = model.Sec1DescriptionItem3;
            viewModel.Sec1TitleItem4 = model.Sec1TitleItem4;
            viewModel.Sec1DescriptionItem4 = model.Sec1DescriptionItem4;
            viewModel.TitleSec2 = model.TitleSec2;
            viewModel.Sec2TitleItem1 = model.Sec2TitleItem1;
            viewModel.Sec2DescriptionItem1 = model.Sec2DescriptionItem1;
            viewModel.Sec2TitleItem2 = model.Sec2TitleItem2;
            viewModel.Sec2DescriptionItem2 = model.Sec2DescriptionItem2;
            viewModel.Sec2TitleItem3 = model.Sec2TitleItem3;
            viewModel.Sec2DescriptionItem3 = model.Sec2DescriptionItem3;
            viewModel.Sec2TitleItem4 = model.Sec2TitleItem4;
            viewModel.Sec2DescriptionItem4 = model.Sec2DescriptionItem4;
            viewModel.Sec2TitleItem5 = model.Sec2TitleItem5;
            viewModel.Sec2DescriptionItem5 = model.Sec2DescriptionItem5;
            viewModel.Sec2TitleItem6 = model.Sec2TitleItem6;
            viewModel.Sec2DescriptionItem6 = model.Sec2DescriptionItem6;
            viewModel.TitleSec3 = model.TitleSec3;
            viewModel.Sec3TitleItem1 = model.Sec3TitleItem1;
            viewModel.Sec3DescriptionItem1 = model.Sec3DescriptionItem1;
            viewModel.Sec3TitleItem2 = model.Sec3TitleItem2;
            viewModel.Sec3DescriptionItem2 = model.Sec3DescriptionItem2;
            viewModel.Sec3TitleItem3 = model.Sec3TitleItem3;
            viewModel.Sec3DescriptionItem3 = model.Sec3DescriptionItem3;
            viewModel.TitleSec4 = model.TitleSec4;

            return View(viewModel);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> Index(HomeDataViewModel model)
        {
            if (ModelState.IsValid)
            {
                // The first row is loaded and tracked so that its current file names can be passed
                // as the old names when uploading.
                var current = _context.HomeData.FirstOrDefault();

                if (current ==null)
                {
                    // The form's Id is taken only for a new row; a stored row keeps its own.
                    current = new HomeData();
                    current.Id = model.Id;
                }


                // Every text field is overwritten, so a field left empty on the form replaces the
                // stored value with what was posted.
                current.Title = model.Title;
                current.Description = model.Description;
                current.TitleSec1 = model.TitleSec1;
                current.Sec1TitleItem1 = model.Sec1TitleItem1;
                current.Sec1DescriptionItem1 = model.Sec1DescriptionItem1;
                current.Sec1TitleItem2 = model.Sec1TitleItem2;
                current.Sec1DescriptionItem2 = model.Sec1DescriptionItem2;
                current.Sec1TitleItem3 = model.Sec1TitleItem3;
                current.Sec1DescriptionItem3 = model.Sec1DescriptionItem3;
                current.Sec1TitleItem4 = model.Sec1TitleItem4;
                current.Sec1DescriptionItem4 = model.Sec1DescriptionItem4;
                current.TitleSec2 = model.TitleSec2;
                current.Sec2TitleItem1 = model.Sec2TitleItem1;
                current.Sec2DescriptionItem1 = model.Sec2DescriptionItem1;
                current.Sec2TitleItem2 = model.Sec2TitleItem2;
                current.Sec2DescriptionItem2 = model.Sec2DescriptionItem2;
                current.Sec2TitleItem3 = model.Sec2TitleItem3;
                current.Sec2DescriptionItem3 = model.Sec2DescriptionItem3;
                current.Sec2TitleItem4 = model.Sec2TitleItem4;
                current.Sec2DescriptionItem4 = model.Sec2DescriptionItem4;
                current.Sec2TitleItem5 = model.Sec2TitleItem5;
                current.Sec2DescriptionItem5 = model.Sec2DescriptionItem5;
                current.Sec2TitleItem6 = model.Sec2TitleItem6;
                current.Sec2DescriptionItem6 = model.Sec2DescriptionItem6;
                current.TitleSec3 = model.TitleSec3;
                current.Sec3TitleItem1 = model.Sec3TitleItem1;
                current.Sec3DescriptionItem1 = model.Sec3DescriptionItem1;
                current.Sec3TitleItem2 = model.Sec3TitleItem2;
                current.Sec3DescriptionItem2 = model.Sec3DescriptionItem2;
                current.Sec3TitleItem3 = model.Sec3TitleItem3;
                current.Sec3DescriptionItem3 = model.Sec3DescriptionItem3;
                current.TitleSec4 = model.TitleSec4;

                // The top image and the three section images are each sent to UploadFile whether
                // or not a file was chosen. The stored name is replaced by whatever the service
                // returns, and OldFileName gives the service the name stored before this post.
                current.ImageTop = _saveFile.UploadFile(new SaveFileServiceRequest()
                {
                    File = model.ImageTop,
                    FolderName = "AcademyImage",
                    OldFileName = current.ImageTop
                });


                current.Sec3Image1 = _saveFile.UploadFile(new SaveFileServiceRequest()
                {
                    File = model.Sec3Image1,
                    FolderName = "AcademyImage",
                    OldFileName = current.Sec3Image1
                });

                current.Sec3Image2 = _saveFile.UploadFile(new SaveFileServiceRequest()
                {
                    File = model.Sec3Image2,
                    FolderName = "AcademyImage",
                    OldFileName = current.Sec3Image2
                });

                current.Sec3Image3 = _saveFile.UploadFile(new SaveFileServiceRequest()
                {
                    File = model.Sec3Image3,
                    FolderName = "AcademyImage",
                    OldFileName = current.Sec3Image3
                });

                // Unlike the images, the video is uploaded only when a file was sent, so leaving
                // that field empty keeps the stored video name.
                if (model.VideoSrc!=null)
                {
                    current.VideoSrc = _saveFile.UploadFile(new SaveFileServiceRequest()
                    {
                        File = model.VideoSrc,
                        FolderName = "AcademyImage",
                        OldFileName = current.VideoSrc
                    });
                }


                // The table is queried again here instead of reusing the earlier null check. A
                // loaded row is updated and a newly built one is added, and both paths redirect to
                // the site root after saving.
                if( _context.HomeData.Any())
                {
                    // Calling Update on a tracked row marks all of its properties modified, so
                    // every column is written.
                    _context.HomeData.Update(current);

                    await _context.SaveChangesAsync();
                    return Redirect("/");
                }

                // The new row is inserted with the Id copied from the form.
                await _context.HomeData.AddAsync(current);
                await _context.SaveChangesAsync();

                return Redirect("/");
            }

            // An invalid post renders the view without passing a model object.
            return View();
        }
    }
}
