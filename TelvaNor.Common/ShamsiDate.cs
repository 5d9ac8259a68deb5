using System;
using System.Globalization;

namespace TelvaNor.Common
{
    /// <summary>
    /// Writes dates in the Persian (Shamsi) calendar, as the app shows them.
    /// </summary>
    public static class ShamsiDate
    {
        public static string ToShamsi(DateTime date, bool hour = false)
        {
            var calendar = new PersianCalendar();
            var text = $"{calendar.GetYear(date):0000}/{calendar.GetMonth(date):00}/{calendar.GetDayOfMonth(date):00}";
            return hour ? text + $" {date:HH:mm}" : text;
        }
    }
}
