/*
 * Gives shared string names for analytics events, grouped into three static classes: categories,
 * actions and labels.
 */
using System;

namespace ElteVan.GUI.Models
{
    public static class AnalyticsCategories
    {
        public static string App = "App";
        public static string Api = "Api";
    }

    public static class AnalyticsActions
    {
        /// <summary>
        /// Some logged values differ from their field names: AppStarted records "ColdStart", and
        /// BecameActive records "Resumed".
        /// </summary>
        public static string AppStarted = "ColdStart";
        public static string BecameActive = "Resumed";
        public static string SessionEnded = "SessionEnded";
        public static string Exception = "Exception";
        public static string Error = "Error";

        public static string Tapped = "Tapped";

        public static string Swipe = "Swipe";
        public static string LongPress = "LongPress";
        public static string Scan = "Scan";
        public static string KeywordEntered = "KeywordEntered";
    }

    public static class AnalyticsLabels
    {
        public static string On = "On";
        public static string Off = "Off";
    }
}
