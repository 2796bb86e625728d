using System;
using Xamarin.Forms;
using ElteVan.GUI.Services.Contracts;

namespace ElteVan.GUI.Helpers
{
    public static class DateHelper
    {
        /// <summary>
        /// Uses the current local offset, not the offset in force at utcDateTime, so times on the
        /// far side of a DST change come out an hour off.
        /// </summary>
        public static DateTime ConvertUTCToLocalDateTime(DateTime utcDateTime)
        {
            var offset = TimeZoneInfo.Local.GetUtcOffset(DateTime.Now).TotalHours;
            return utcDateTime.AddHours(offset);
        }
    }
}
