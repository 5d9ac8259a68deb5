using System.Collections.Generic;

namespace TelvaNor.Common.Dto
{
    /// <summary>
    /// One page of a list; RowsCount counts the rows of every page.
    /// </summary>
    public class ListPageDto<T>
    {
        public int CurrentPage { get; set; }
        public List<T> Data { get; set; }
        public int RowsCount { get; set; }
    }
}
