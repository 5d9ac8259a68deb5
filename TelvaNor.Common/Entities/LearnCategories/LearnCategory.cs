using System;
using System.Collections.Generic;
using TelvaNor.Common.Entities.Videos;

namespace TelvaNor.Common.Entities.LearnCategories
{
    /// <summary>
    /// An education: a priced group of videos.
    /// </summary>
    public class LearnCategory
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public long Price { get; set; }
        public DateTime CreatedTime { get; set; } = DateTime.Now;
        public string Status { get; set; }
        public ICollection<Video> Videos { get; set; }
    }
}
