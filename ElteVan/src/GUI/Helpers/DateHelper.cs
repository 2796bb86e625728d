using System;
using Xamarin.Forms;
using ElteVan.GUI.Services.Contracts;

namespace ElteVan.GUI.Helpers
{
    public static class DateHelper
    {
        /// <summary>
        /// Uses the local offset in force at utcDateTime, so times on the
        /// far side of a DST change get that time's offset.
        /// </summary>
        public static DateTime ConvertUTCToLocalDateTime(DateTime utcDateTime)
        {
            var offset = TimeZoneInfo.Local.GetUtcOffset(DateTime.SpecifyKind(utcDateTime, DateTimeKind.Utc)).TotalHours;
            return utcDateTime.AddHours(offset);
        }
    }
}
