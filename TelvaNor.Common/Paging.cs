using System.Collections.Generic;
using System.Linq;

namespace TelvaNor.Common
{
    public static class Paging
    {
        /// <summary>
        /// Returns page <paramref name="page"/> (counted from 1) and the number of rows of all pages.
        /// </summary>
        public static IEnumerable<T> ToPaged<T>(this IEnumerable<T> source, int page, int pageSize, out int rowCount)
        {
            var rows = source.ToList();
            rowCount = rows.Count;
            return rows.Skip((page - 1) * pageSize).Take(pageSize);
        }
    }
}
