/*
 * Stores an upload under a named media folder, optionally replacing an older file, and deletes a
 * stored file by its name.
 */
using Microsoft.AspNetCore.Http;

namespace TelvaNor.Common.Services.SaveFile
{
    public interface ISaveFileService
    {
        public string UploadFile(SaveFileServiceRequest request);

        public void DeleteFIle(string fileName, string folderName);
    }

    public class SaveFileServiceRequest
    {
        public string FolderName { get; set; }
        public IFormFile File { get; set; }
        /// <summary>
        /// This is the earlier stored name, which is returned unchanged when File is null.
        /// </summary>
        public string OldFileName { get; set; }
    }
}
