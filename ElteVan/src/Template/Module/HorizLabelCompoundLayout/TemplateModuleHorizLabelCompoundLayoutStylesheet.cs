/*
 * Exposes this layout's style values as typed static properties, reading
 * TemplateStyleSerializer.SharedSerializer on each access. Padding strings are parsed with a new
 * ThicknessTypeConverter on each call, colour and font keys are resolved through AppStylesheet,
 * and numbers are passed through unchanged. Tile font values come from AppStylesheet's button
 * settings, not from the JSON.
 */
using Xamarin.Forms;
using ElteVan.GUI.Models;
using ElteVan.GUI.Helpers;

namespace ElteVan.Template.Module.HorizLabelCompoundLayout {
	public static class TemplateModuleHorizLabelCompoundLayoutStylesheet {
		public static double HorizSpacing {
			get { return TemplateStyleSerializer.SharedSerializer.HorizSpacing; }

		}

		public static double CellHeight {
			get { return TemplateStyleSerializer.SharedSerializer.CellHeight; }

		}

		public static Thickness ContentPadding {
			get {
				// Parsing happens on each read, so a string the converter rejects fails here
				// rather than at load time; for example, "10,5" gives left and right 10 and top
				// and bottom 5.
				var converter = new ThicknessTypeConverter ();
				return (Thickness)converter.ConvertFromInvariantString (TemplateStyleSerializer.SharedSerializer.ContentPadding);
			}
		}

		public static Thickness BackgroundPadding {
			get {
				var converter = new ThicknessTypeConverter ();
				return (Thickness)converter.ConvertFromInvariantString (TemplateStyleSerializer.SharedSerializer.BackgroundPadding);
			}
		}

		public static Color BackgroundColor {
			get { return AppStylesheet.ColorFromKey (TemplateStyleSerializer.SharedSerializer.BackgroundColor); }
		}

		/// <summary>
		/// Fixed as transparent; this value is not read from the JSON.
		/// </summary>
		public static Color ContentColor {
			get { return Color.Transparent; }
		}

		public static Thickness TileContentPadding {
			get {
				var converter = new ThicknessTypeConverter ();
				return (Thickness)converter.ConvertFromInvariantString (TemplateStyleSerializer.SharedSerializer.TileContentPadding);
			}
		}

		public static Thickness TileBackgroundPadding {
			get {
				var converter = new ThicknessTypeConverter ();
				return (Thickness)converter.ConvertFromInvariantString (TemplateStyleSerializer.SharedSerializer.TileBackgroundPadding);
			}
		}

		public static Color TileBackgroundColor {
			get { return AppStylesheet.ColorFromKey (TemplateStyleSerializer.SharedSerializer.TileBackgroundColor); }
		}

		public static string TileFont {
			get { return AppStylesheet.ButtonFont; }
		}

		public static double TileFontSize {
			get { return AppStylesheet.ButtonFontSize; }
		}

		public static FontAttributes TileFontAttribute {
			get { return AppStylesheet.ButtonFontAttribute; }
		}

		public static Color TileFontColor {
			get { return AppStylesheet.ButtonFontColor; }
		}

		public static string BadgeFont {
			get { return AppStylesheet.FontFromKey (TemplateStyleSerializer.SharedSerializer.BadgeFont); }
		}

		public static FontAttributes BadgeFontAttribute {
			// Font attributes are derived from the same BadgeFont key that supplies the font
			// family.
			get { return AppStylesheet.FontAttributeFromFontKey (TemplateStyleSerializer.SharedSerializer.BadgeFont); }
		}

		public static Color BadgeColor {
			get { return AppStylesheet.ColorFromKey (TemplateStyleSerializer.SharedSerializer.BadgeColor); }
		}

		public static double BadgeFontSize {
			get { return TemplateStyleSerializer.SharedSerializer.BadgeFontSize; }
		}

	}
}
