/*
 * Parses date text with the invariant culture and formats dates as month/day/year; both string
 * overloads run ToDateTime and then the DateTime formatter.
 */
using System;
using System.Globalization;

namespace Obroto.Utility
{
    /// <summary>
    /// Dates as MM/dd/yyyy; a missing or unreadable date gives 01/01/0001.
    /// </summary>
    public static class DataFormat
    {
        public static DateTime ToDateTime(string date)
        {
            DateTime value;
            // The bool from TryParse is not checked; on failure it sets value to
            // DateTime.MinValue.
            DateTime.TryParse(date, CultureInfo.InvariantCulture, DateTimeStyles.None, out value);
            return value;
        }

        public static string ToMMddyyyy(DateTime date)
        {
            // In the pattern, '/' means the culture's date separator, and the invariant culture
            // makes it a slash.
            return date.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
        }

        public static string ToMMddyyyy(string date)
        {
            return ToMMddyyyy(ToDateTime(date));
        }

        public static string DateToString(string date)
        {
            return ToMMddyyyy(ToDateTime(date));
        }
    }
}
