using System;

namespace CDA.Viewer.Profiles
{
    public static class DateTimeConverter
    {
        public static DateTime? ConvertDateStringToDateObj
            (this string dateString)
        {
            if (string.IsNullOrEmpty(dateString)) return null;
            var initialCount = dateString.Length;

            // Turns compact "yyyyMMdd[HHmm[ss]]" into a parseable form, e.g. "20200115093000"
            // becomes "2020-01-15 09:30:00". Inputs shorter than the inserted positions throw.
            dateString = dateString.Insert(4, "-");
            dateString = dateString.Insert(7, "-");
            if (initialCount > 8)
            {
                dateString = dateString.Insert(10, " ");
                dateString = dateString.Insert(13, ":");
                // Seconds may be left out, with or without a time zone after the minutes.
                if (dateString.Length > 16 && char.IsDigit(dateString[16]))
                    dateString = dateString.Insert(16, ":");
                // Inserts a colon only when characters remain past the seconds.
                if (dateString.Length > 22)
                    dateString = dateString.Insert(22, ":");
            }
            return DateTime.Parse(dateString);
        }
    }
}
