using System;

namespace TelvaNor.Common.ViewModels.Videos
{
    /// <summary>
    /// An education as the app and the web site list it.
    /// </summary>
    public class EducationApiModel
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public long Price { get; set; }
        public DateTime CreatedTime { get; set; }
        public int VideosCount { get; set; }
        public string State { get; set; }
    }
}
