/*
 * Saves an upload into Media/<FolderName> under the web root and returns the stored name. Callers
 * later pass that name back as OldFileName or to DeleteFIle. When a replacement is uploaded, the
 * old file is deleted first and the new one written afterwards. With no upload, nothing is written
 * and the old name comes back unchanged.
 */
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using System;
using System.IO;
using System.Collections.Generic;

namespace TelvaNor.Common.Services.SaveFile
{
    public class SaveFileService : ISaveFileService
    {
        private readonly IHostingEnvironment _environment;
        public SaveFileService(IHostingEnvironment environment)
        {
            _environment = environment;
        }
        public string UploadFile(SaveFileServiceRequest request)
        {
            string folderPath = Path.Combine(_environment.WebRootPath, "Media/" + request.FolderName);
            if (!Directory.Exists(folderPath))
            {
                Directory.CreateDirectory(folderPath);
            }

            #region DeleteOldImage

            // The old file is removed only when a new file is supplied, so an edit without an
            // upload keeps it. Because the delete runs before the write, a failed write leaves
            // neither file.
            if(!string.IsNullOrEmpty(request.OldFileName) && request.File != null)
            {
                DeleteFIle(request.OldFileName, request.FolderName);
            }
            if (request.File == null)
            {
                return request.OldFileName;
            }
            #endregion




            // Prefixing the current ticks keeps repeated uploads of the same name apart. For
            // example, photo.jpg becomes 638400000000000000photo.jpg, and GetFileName drops any
            // client-side folders.
            var fileName = DateTime.Now.Ticks.ToString() + Path.GetFileName(request.File.FileName);

            var path = Path.Combine(folderPath, fileName);
            // FileMode.Create overwrites an existing file with the same name.
            using (var stream = new FileStream(path, FileMode.Create))
            {
                request.File.CopyTo(stream);
                return fileName;
            }
        }

        public void DeleteFIle(string fileName, string folderName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                return;
            }
            // GetFileName keeps only the last path segment, so only a file directly inside the
            // folder can be removed. A file that is already missing is ignored.
            string folderPath = Path.Combine(Path.Combine(_environment.WebRootPath, "Media/"+folderName),Path.GetFileName(fileName));
            if (File.Exists(folderPath))
            {
                File.Delete(folderPath);
            }
        }
    }
}
