/*
 * Gives administrators pages to list, view, create, edit and delete rows of the CommonQuestions
 * table through the scoped database context. GET actions read rows and pass them to a view. POST
 * actions need an antiforgery token, change the entity, save, and redirect to Index. Deleting
 * takes two requests: GET Delete shows a confirmation page, and the POST sent to the same action
 * name removes the row. Every action that takes an id answers 404 for a missing id or an id with
 * no row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using TelvaNor.Api.Data;
using TelvaNor.Common.Entities.HomeWeb;

namespace TelvaNor.Api.Areas.AdminCP.Controllers
{
    [Area("AdminCP")]
    [Authorize(Roles = "Admin")]
    [ApiExplorerSettings(IgnoreApi = true)]
    public class CommonQuestionsController : Controller
    {
        private readonly DataBaseContext _context;

        public CommonQuestionsController(DataBaseContext context)
        {
            _context = context;
        }

        public async Task<IActionResult> Index()
        {
            var list = await _context.CommonQuestions.ToListAsync();
            return View(list);
        }

        /// <summary>
        /// A null id is rejected before any query runs, and an id with no matching row gives 404
        /// instead of an empty view; Delete follows the same steps.
        /// </summary>
        public async Task<IActionResult> Details(int? id)
        {
            if (id == null)
            {
                return NotFound();
            }

            var commonQuestion = await _context.CommonQuestions
                .FirstOrDefaultAsync(m => m.Id == id);
            if (commonQuestion == null)
            {
                return NotFound();
            }
            return View(commonQuestion);
        }

        public IActionResult Create()
        {
            return View();
        }

        /// <summary>
        /// Only Id, Title and Description are bound from the form, and any other posted field is
        /// ignored. An invalid model redisplays the form with the entered values.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> Create([Bind("Id,Title,Description")] CommonQuestion commonQuestion)
        {
            if (ModelState.IsValid)
            {
                _context.Add(commonQuestion);
                await _context.SaveChangesAsync();
                return RedirectToAction(nameof(Index));
            }
            return View(commonQuestion);
        }

        public async Task<IActionResult> Edit(int? id)
        {
            if (id == null)
            {
                return NotFound();
            }

            // FindAsync first looks among entities the context already tracks, then queries by
            // key.
            var commonQuestion = await _context.CommonQuestions.FindAsync(id);
            if (commonQuestion == null)
            {
                return NotFound();
            }
            return View(commonQuestion);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> Edit(int id, [Bind("Id,Title,Description")] CommonQuestion commonQuestion)
        {
            // The route id and the posted Id must match; a form whose hidden Id was changed gets
            // 404 and no row is updated.
            if (id != commonQuestion.Id)
            {
                return NotFound();
            }

            if (ModelState.IsValid)
            {
                try
                {
                    // Update marks every property of the posted entity as modified, so all bound
                    // columns are written, not only the changed ones.
                    _context.Update(commonQuestion);
                    await _context.SaveChangesAsync();
                }
                catch (DbUpdateConcurrencyException)
                {
                    // A concurrency failure means the row changed or vanished during the save. If
                    // the row is gone the user gets 404; otherwise the exception propagates.
                    if (!CommonQuestionExists(commonQuestion.Id))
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
            return View(commonQuestion);
        }

        public async Task<IActionResult> Delete(int? id)
        {
            if (id == null)
            {
                return NotFound();
            }

            var commonQuestion = await _context.CommonQuestions
                .FirstOrDefaultAsync(m => m.Id == id);
            if (commonQuestion == null)
            {
                return NotFound();
            }
            return View(commonQuestion);
        }

        /// <summary>
        /// ActionName routes this POST to Delete, so the confirmation form posts back to the same
        /// URL it came from.
        /// </summary>
        [HttpPost, ActionName("Delete")]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> DeleteConfirmed(int id)
        {
            var commonQuestion = await _context.CommonQuestions.FindAsync(id);
            if (commonQuestion == null)
            {
                return NotFound();
            }
            _context.CommonQuestions.Remove(commonQuestion);
            await _context.SaveChangesAsync();
            return RedirectToAction(nameof(Index));
        }

        /// <summary>
        /// Runs a synchronous existence query and is called only after a failed save in Edit.
        /// </summary>
        private bool CommonQuestionExists(int id)
        {
            return _context.CommonQuestions.Any(e => e.Id == id);
        }
    }
}
