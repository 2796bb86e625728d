/*
 * Exposes the HomeImage JSON defaults as typed Xamarin.Forms values, converting the stored strings
 * again on every read. The color string is resolved through AppStylesheet.ColorFromKey.
 */
using ElteVan.GUI.Helpers;
using Xamarin.Forms;

namespace ElteVan.Template.Module.HomeImage
{
	public static class TemplateModuleHomeImageStylesheet
	{
		public static double CellHeight {
			get {
				return TemplateStyleSerializer.SharedSerializer.CellHeight; 
			}
		}

		public static Color BackgroundColor {
			get {
				return AppStylesheet.ColorFromKey (TemplateStyleSerializer.SharedSerializer.BackgroundColor);
			}
		}

		public static Thickness BackgroundPadding {
			get {
				var typeConverter = new ThicknessTypeConverter ();
				// ThicknessTypeConverter accepts one, two or four comma-separated numbers, such as
				// "10" or "10,5".
				return (Thickness)typeConverter.ConvertFromInvariantString (TemplateStyleSerializer.SharedSerializer.BackgroundPadding);
			}
		}

		public static Thickness ContentPadding {
			get {
				var typeConverter = new ThicknessTypeConverter ();
				return (Thickness)typeConverter.ConvertFromInvariantString (TemplateStyleSerializer.SharedSerializer.ContentPadding);
			}
		}
	}
}
