/*
 * Supplies the colors, fonts and sizes for the events feature. Raw values come from one shared
 * TemplateStyleSerializer, read from a JSON resource on first use. Each static property turns a
 * string key into a Color, a font name or a FontAttributes value through AppStylesheet, while
 * numeric sizes pass through unchanged. No getter caches its result, so every read looks the key
 * up through AppStylesheet again, though the JSON itself is only read once.
 */
using Xamarin.Forms;
using ElteVan.GUI.Helpers;

namespace ElteVan.Template.Feature.Events
{
	public static class TemplateFeatureEventsStylesheet
	{


		public static Color BackgroundColor {
			get { return AppStylesheet.ColorFromKey(TemplateStyleSerializer.SharedSerializer.BackgroundColor); }
		}


		public static Color CellBackgroundColor {
			get { return AppStylesheet.ColorFromKey(TemplateStyleSerializer.SharedSerializer.CellBackgroundColor); }
		}

		public static string StatusFont {
			get { return AppStylesheet.FontFromKey(TemplateStyleSerializer.SharedSerializer.StatusFont); }
		}

		/// <summary>
		/// The *FontAttribute string properties are the FontAttributes value as text, so a bold
		/// italic key yields "Bold, Italic".
		/// </summary>
		public static string StatusFontAttribute {
			get { return AppStylesheet.FontAttributeFromFontKey(TemplateStyleSerializer.SharedSerializer.StatusFont).ToString(); }
		}

		public static Color StatusFontColor {
			get { return AppStylesheet.ColorFromKey(TemplateStyleSerializer.SharedSerializer.StatusFontColor); }
		}


		public static string EventTitleFont {
			get { return AppStylesheet.FontFromKey(TemplateStyleSerializer.SharedSerializer.EventTitleFont); }
		}

		public static string EventTitleFontAttribute {
			get { return AppStylesheet.FontAttributeFromFontKey(TemplateStyleSerializer.SharedSerializer.EventTitleFont).ToString(); }
		}

        public static Color EventFontColor
        {
            get { return AppStylesheet.ColorFromKey(TemplateStyleSerializer.SharedSerializer.EventFontColor); }
        }


		public static string EventSubTitleFont {
			get { return AppStylesheet.FontFromKey(TemplateStyleSerializer.SharedSerializer.EventSubTitleFont); }
		}

		public static string EventSubTitleFontAttribute {
			get { return AppStylesheet.FontAttributeFromFontKey(TemplateStyleSerializer.SharedSerializer.EventSubTitleFont).ToString(); }
		}

		public static double TitleFontSize { get { return TemplateStyleSerializer.SharedSerializer.TitleFontSize; } }
		public static double TitleSubFontSize { get { return TemplateStyleSerializer.SharedSerializer.TitleSubFontSize; } }

		public static Thickness CalendarEventMargin {
			// Parsed from the invariant string each time, giving a uniform margin of 10 on all
			// four sides.
			get { return (Thickness)new Xamarin.Forms.ThicknessTypeConverter().ConvertFromInvariantString("10,10,10,10"); }
		}

		public static double DayFontSize { get { return TemplateStyleSerializer.SharedSerializer.DayFontSize; } }

		public static string DayFont {
			get { return AppStylesheet.FontFromKey(TemplateStyleSerializer.SharedSerializer.DayFont); }
		}

		/// <summary>
		/// DayFontAttribute returns the enum itself, while DayFontAttributeString returns the same
		/// value as text for string-typed consumers.
		/// </summary>
		public static FontAttributes DayFontAttribute {
			get { return AppStylesheet.FontAttributeFromFontKey(TemplateStyleSerializer.SharedSerializer.DayFont); }
		}

		public static string DayFontAttributeString {
			get { return AppStylesheet.FontAttributeFromFontKey(TemplateStyleSerializer.SharedSerializer.DayFont).ToString(); }
		}

		public static Color DayFontColor {
			get { return AppStylesheet.ColorFromKey(TemplateStyleSerializer.SharedSerializer.DayFontColor); }
		}


		public static Color DayLabelDepressedColor {
			get { return AppStylesheet.ColorFromKey(TemplateStyleSerializer.SharedSerializer.DayLabelDepressedColor); }
		}


		public static Color DayLabelFocusedColor {
			get { return AppStylesheet.ColorFromKey(TemplateStyleSerializer.SharedSerializer.DayLabelFocusedColor); }
		}


		public static Color DayButtonColor {
			// Fixed to white, unlike the other day colors, which come from the JSON.
			get { return Color.White; }
		}

		public static Color DayButtonFocusedColor {
			get { return AppStylesheet.ColorFromKey(TemplateStyleSerializer.SharedSerializer.DayButtonFocusedColor); }
		}

		public static Color DayButtonDisabledColor {
			get { return AppStylesheet.ColorFromKey(TemplateStyleSerializer.SharedSerializer.DayButtonDisabledColor); }
		}

		public static Color DayButtonCurrentDayColor {
			get { return AppStylesheet.ColorFromKey(TemplateStyleSerializer.SharedSerializer.DayButtonCurrentDayColor); }
		}

		public static double ImageSize
		{
			get { return TemplateStyleSerializer.SharedSerializer.ImageSize; }
		}

		public static double ImageSpacing
		{
			get { return TemplateStyleSerializer.SharedSerializer.ImageSpacing; }
		}

		public static double HeaderFontSize
		{
			get { return TemplateStyleSerializer.SharedSerializer.HeaderFontSize; }
		}

		public static string HeaderFontFamily
		{
			get { return TemplateStyleSerializer.SharedSerializer.HeaderFontFamily; }
		}

		public static Color HeaderFontColor
		{
			get { return AppStylesheet.ColorFromKey(TemplateStyleSerializer.SharedSerializer.HeaderFontColor); }
		}

		public static Color HeaderBackgroundColor
		{
			get { return AppStylesheet.ColorFromKey(TemplateStyleSerializer.SharedSerializer.HeaderBackgroundColor); }
		}

		public static Color HeaderTopColor
		{
			get { return AppStylesheet.ColorFromKey(TemplateStyleSerializer.SharedSerializer.HeaderTopColor); }
		}

		public static Color DirectionsButtonColor
		{
			get { return AppStylesheet.ColorFromKey(TemplateStyleSerializer.SharedSerializer.DirectionsButtonColor); }
		}

		public static Color DirectionsButtonDepressedColor
		{
			// Derived rather than read from the JSON, so changing DirectionsButtonColor also
			// changes the pressed shade.
			get { return AppStylesheet.DarkenedColorFromColor(DirectionsButtonColor); }
		}
	}

	/// <summary>
	/// Plain holder for the stylesheet JSON; its property names are what ReadJsonAs fills, and
	/// colors and fonts stay as raw keys until TemplateFeatureEventsStylesheet resolves them.
	/// </summary>
	public class TemplateStyleSerializer
	{
		public static TemplateStyleSerializer _serializer;
		public static TemplateStyleSerializer SharedSerializer
		{
			get { 
				// Loaded lazily: the first access of any stylesheet property reads the resource,
				// and later accesses reuse the cached instance.
				if(_serializer == null)
					_serializer = new ResourceReader("TemplateFeatureEventsStylesheet.json").ReadJsonAs<TemplateStyleSerializer>();
				
				return _serializer;
			}
		}

		/// <summary>
		/// Color and font entries are keys that AppStylesheet resolves, not ready-made
		/// Xamarin.Forms values.
		/// </summary>
		public string BackgroundColor {get; set;}
		public string CellBackgroundColor {get; set;}

		public string StatusFont {get; set;}
		public string StatusFontColor {get; set;}

		public string EventTitleFont {get; set;}
		public string EventSubTitleFont {get; set;}
		/// <summary>
		/// Size values are used as-is by the stylesheet, in Xamarin.Forms units.
		/// </summary>
		public double TitleFontSize {get; set;}
		public double TitleSubFontSize {get; set;}
		public string EventFontColor {get; set;}

		public double DayFontSize {get; set;}
		public string DayFont {get; set;}
		public string DayFontColor {get; set;}
		public string DayLabelDepressedColor {get; set;}
		public string DayLabelFocusedColor {get; set;}
		public string DayButtonFocusedColor {get; set;}
		public string DayButtonDisabledColor {get; set;}
		public string DayButtonCurrentDayColor {get; set;}

		public double ImageSize {get; set;}
		public double ImageSpacing {get; set;}
		public double HeaderFontSize {get; set;}
		public string HeaderFontFamily {get; set;}
		public string HeaderFontColor {get; set;}
		public string HeaderBackgroundColor {get; set;}
		public string HeaderTopColor {get;set;}
		public string DirectionsButtonColor { get; set; }
	}
}
