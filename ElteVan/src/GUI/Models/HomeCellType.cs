/*
 * CellType strings that HomeCellModelConverter compares, case-sensitively, against the JSON value.
 * The fields are mutable statics read at each comparison, so changing one changes which JSON value
 * selects that class. Image has no branch in the converter and is read as a BasicHomeCellModel.
 */
using ElteVan.GUI.Contracts;
using Newtonsoft.Json;
using ElteVan.Mobile.Localization;
using ElteVan.Domain;

namespace ElteVan.GUI.Models
{
    public static class HomeCellType
    {
        public static string PointsAndRewards = "PointsAndRewards";
        public static string Location = "Location";
        public static string Messages = "Messages";
        public static string WaysToEarn = "WaysToEarn";
        public static string Events = "Events";
        public static string WebView = "WebView";
        public static string News = "News";
        public static string Compound = "Compound";
        public static string Keyword = "Keyword";
        public static string Scan = "Scan";
        public static string Store = "Store";
        public static string StoreCategory = "StoreCategory";
        public static string Points = "Points";
        public static string Image = "Image";
        public static string Activity = "Activity";
        public static string Leaderboard = "Leaderboard";
        public static string Tutorial = "Tutorial";
        public static string SMActivityFeed = "SMActivityFeed";
    }
}
