/*
 * Holds app-wide activity colors in static properties and applies them to an ActivityView through
 * an extension method. The colors are read at each call, so they must be set before
 * FormatActivityView runs.
 */
using ElteVan.GUI.Views;
using Xamarin.Forms;

namespace ElteVan.GUI.Helpers
{
    public static class ActivityViewHelper
    {
        public static Color ActivityBackgroundColor
        {
            set;
            get;
        }

        public static Color ActivityFontColor
        {
            set;
            get;
        }

        public static Color ActivityIndicatorColor
        {
            set;
            get;
        }

        /// <summary>
        /// Colors the view's background, label text and indicator, then returns the same view so
        /// the call can be chained.
        /// </summary>
        public static ActivityView FormatActivityView(this ActivityView activityView)
        {
            activityView.BackgroundColor = ActivityBackgroundColor;
            activityView.GetLabel().TextColor = ActivityFontColor;
            activityView.GetIndicator().Color = ActivityIndicatorColor;
            return activityView;
        }
    }
}
