using Xamarin.Forms;

namespace ElteVan.GUI.Models
{
    /// <summary>
    /// Style of a home tile. Colours are stylesheet keys and paddings Thickness strings such as
    /// "21, 0, 433, 533"; a value left null is taken from the sheet it is merged into.
    /// </summary>
    public class HomeCellModelStylesheet
    {
        public HomeCellModelStylesheet()
        {
        }

        public string ContentPadding { get; set; }
        public string BackgroundPadding { get; set; }
        public string BackgroundColor { get; set; }
        public string TextColor { get; set; }
        public double? Spacing { get; set; }
        public double? Height { get; set; }

        public Thickness GetContentPadding()
        {
            return ToThickness(ContentPadding);
        }

        public Thickness GetBackgroundPadding()
        {
            return ToThickness(BackgroundPadding);
        }

        public Color GetBackgroundColor()
        {
            return AppStylesheet.ColorFromKey(BackgroundColor);
        }

        public Color GetTextColor()
        {
            return AppStylesheet.ColorFromKey(TextColor);
        }

        private static Thickness ToThickness(string value)
        {
            return string.IsNullOrEmpty(value) ? new Thickness(0) : (Thickness)new ThicknessTypeConverter().ConvertFromInvariantString(value);
        }

        /// <summary>
        /// The existing sheet with the incoming sheet's set values written over it.
        /// </summary>
        public static HomeCellModelStylesheet MergeStylesheets(HomeCellModelStylesheet existing, HomeCellModelStylesheet incoming)
        {
            if (existing == null || incoming == null)
            {
                return existing ?? incoming;
            }
            existing.ContentPadding = incoming.ContentPadding ?? existing.ContentPadding;
            existing.BackgroundPadding = incoming.BackgroundPadding ?? existing.BackgroundPadding;
            existing.BackgroundColor = incoming.BackgroundColor ?? existing.BackgroundColor;
            existing.TextColor = incoming.TextColor ?? existing.TextColor;
            existing.Spacing = incoming.Spacing ?? existing.Spacing;
            existing.Height = incoming.Height ?? existing.Height;
            return existing;
        }
    }
}
