/*
 * Exposes the location feature's colors, fonts and sizes as static properties, each resolved on
 * every read from values deserialized from an embedded JSON resource. TemplateStyleSerializer
 * loads that JSON on first access to SharedSerializer and keeps the instance in a static field.
 * The stylesheet class turns the serializer's string keys into Colors, font names and
 * FontAttributes through AppStylesheet. Depressed button colors are derived by darkening the
 * configured colors. The cell margin and disclaimer font size do not come from the JSON.
 */
using Autofac;
using ElteVan.GUI.Services.Contracts;
using Xamarin.Forms;

namespace ElteVan.Template.Feature.Locations
{
    public static class TemplateFeatureLocationsStylesheet
    {
        public static Color BackgroundColor => AppStylesheet.ColorFromKey(TemplateStyleSerializer.SharedSerializer.BackgroundColor);
        public static Color CellBackgroundColor => AppStylesheet.ColorFromKey(TemplateStyleSerializer.SharedSerializer.CellBackgroundColor);

        public static string DistanceFont => AppStylesheet.FontFromKey(TemplateStyleSerializer.SharedSerializer.DistanceFont);
        /// <summary>
        /// A font key yields both a font name and its attributes; the String form here and the enum
        /// form (the ...Value properties) come from the same key.
        /// </summary>
        public static string DistanceFontAttribute => AppStylesheet.FontAttributeFromFontKey(TemplateStyleSerializer.SharedSerializer.DistanceFont).ToString();

        public static string TitleFont => AppStylesheet.FontFromKey(TemplateStyleSerializer.SharedSerializer.TitleFont);
        public static string TitleFontAttribute => AppStylesheet.FontAttributeFromFontKey(TemplateStyleSerializer.SharedSerializer.TitleFont).ToString();
        public static FontAttributes TitleFontAttributeValue => AppStylesheet.FontAttributeFromFontKey(TemplateStyleSerializer.SharedSerializer.TitleFont);
        public static double TitleFontSize => TemplateStyleSerializer.SharedSerializer.TitleFontSize;

        public static double DistanceFontSize => TemplateStyleSerializer.SharedSerializer.DistanceFontSize;
        public static Color FontColor => AppStylesheet.ColorFromKey(TemplateStyleSerializer.SharedSerializer.FontColor);

        /// <summary>
        /// Fixed margin, not read from JSON: left 10, top 5, right 10, bottom 5, parsed again on
        /// each read.
        /// </summary>
        public static Thickness CellMargin => (Thickness)new ThicknessTypeConverter().ConvertFromInvariantString("10,5,10,5");

        public static double DetailTitleFontSize => TemplateStyleSerializer.SharedSerializer.DetailTitleFontSize;
        public static double DetailRegularFontSize => TemplateStyleSerializer.SharedSerializer.DetailRegularFontSize;
        /// <summary>
        /// Uses the app-wide small font size rather than a value from the feature's JSON.
        /// </summary>
        public static double DetailDisclaimerFontSize => AppStylesheet.SmallFontSize;

        public static double CellHeight => TemplateStyleSerializer.SharedSerializer.CellHeight;

        public static string DetailTitleFont => AppStylesheet.FontFromKey(TemplateStyleSerializer.SharedSerializer.DetailTitleFont);
        public static string DetailRegularFont => AppStylesheet.FontFromKey(TemplateStyleSerializer.SharedSerializer.DetailRegularFont);
        public static string DetailCallFont => AppStylesheet.FontFromKey(TemplateStyleSerializer.SharedSerializer.DetailCallFont);

        public static string DetailTitleFontAttributes => AppStylesheet.FontAttributeFromFontKey(TemplateStyleSerializer.SharedSerializer.DetailTitleFont).ToString();
        public static FontAttributes DetailTitleFontAttributesValue
            => AppStylesheet.FontAttributeFromFontKey(TemplateStyleSerializer.SharedSerializer.DetailTitleFont);

        public static string DetailRegularFontAttributes => AppStylesheet.FontAttributeFromFontKey(TemplateStyleSerializer.SharedSerializer.DetailRegularFont).ToString();
        public static FontAttributes DetailRegularFontAttributesValue =>
            AppStylesheet.FontAttributeFromFontKey(TemplateStyleSerializer.SharedSerializer.DetailRegularFont);
        public static string DetailCallFontAttributes => AppStylesheet.FontAttributeFromFontKey(TemplateStyleSerializer.SharedSerializer.DetailCallFont).ToString();

        public static Color CallButtonColor =>
            AppStylesheet.ColorFromKey(TemplateStyleSerializer.SharedSerializer.CallButtonColor);

        public static Color DirectionsButtonColor =>
            AppStylesheet.ColorFromKey(TemplateStyleSerializer.SharedSerializer.DirectionsButtonColor);

        /// <summary>
        /// Derived from CallButtonColor on every read, so it follows whatever color the configured
        /// key resolves to.
        /// </summary>
        public static Color CallButtonDepressedColor => AppStylesheet.DarkenedColorFromColor(CallButtonColor);

        public static Color DirectionsButtonDepressedColor => AppStylesheet.DarkenedColorFromColor(DirectionsButtonColor);

        public static Color DetailHighlightColor => AppStylesheet.ColorFromKey(TemplateStyleSerializer.SharedSerializer.DetailHighlightColor);
        public static double SelectorHeight => TemplateStyleSerializer.SharedSerializer.SelectorHeight;
        public static Color SelectorButtonColor => AppStylesheet.ColorFromKey(TemplateStyleSerializer.SharedSerializer.SelectorButtonColor);
    }

    public class TemplateStyleSerializer
    {
        /// <summary>
        /// Public backing field; SharedSerializer only loads the resource while this is null, so a
        /// value assigned here is returned as is.
        /// </summary>
        public static TemplateStyleSerializer _serializer;

        public static TemplateStyleSerializer SharedSerializer
        {
            get
            {
                // The first access reads and deserializes the JSON resource; if the result is
                // null, the next access reads it again.
                if (_serializer == null)
                {
                    ElteVan.GUI.Helpers.ResourceReader resourceReader = new ElteVan.GUI.Helpers.ResourceReader("TemplateFeatureLocationsStylesheet.json");
                    _serializer = resourceReader.ReadJsonAs<TemplateStyleSerializer>();
                }
                return _serializer;
            }
        }
        /// <summary>
        /// Color values are keys handed to AppStylesheet.ColorFromKey, not colors themselves.
        /// </summary>
        public string BackgroundColor { get; set; }
        public string CellBackgroundColor { get; set; }

        public string FontColor { get; set; }

        /// <summary>
        /// Font values are keys resolved both to a font name and to FontAttributes by the
        /// stylesheet.
        /// </summary>
        public string DistanceFont { get; set; }

        public string TitleFont { get; set; }
        public string DetailCallFont { get; set; }
        /// <summary>
        /// Size values are used directly as font sizes without conversion.
        /// </summary>
        public double DistanceFontSize { get; set; }
        public double TitleFontSize { get; set; }
        public double DetailTitleFontSize { get; set; }
        public string DetailTitleFont { get; set; }
        public double DetailRegularFontSize { get; set; }
        public string DetailRegularFont { get; set; }
        public string CallButtonColor { get; set; }
        public string DirectionsButtonColor { get; set; }
        public string DetailHighlightColor { get; set; }
        /// <summary>
        /// Row height read through the stylesheet by LocationViewCell.
        /// </summary>
        public double CellHeight { get; set; }

        public double SelectorHeight { get; set; }
        public string SelectorButtonColor { get; set; }
    }
}
