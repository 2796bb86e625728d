/*
 * Style values for the activity feature. Most properties read the shared TemplateStyleSerializer
 * on every access and turn colour and font keys into values through AppStylesheet. The cell
 * margin, image width and spacing are fixed in code. Nothing is cached here, so each read goes
 * back to the serializer and AppStylesheet.
 */
using Xamarin.Forms;

using ElteVan.GUI.Helpers;

namespace ElteVan.Template.Feature.Activity
{
	public static class TemplateFeatureActivityStylesheet
	{
		public static Color FontColor { get { return AppStylesheet.ColorFromKey (TemplateStyleSerializer.SharedSerializer.FontColor); } }

		public static Color BackgroundColor { get { return AppStylesheet.ColorFromKey (TemplateStyleSerializer.SharedSerializer.BackgroundColor); } }

		public static Color CellBackgroundColor { get { return AppStylesheet.ColorFromKey (TemplateStyleSerializer.SharedSerializer.CellBackgroundColor); } }

		/// <summary>
		/// Parsed on every read; the four values are left, top, right and bottom, giving 20 at the
		/// sides and 10 above and below.
		/// </summary>
		public static Thickness ActivityCellMargin { get { return (Thickness)new ThicknessTypeConverter ().ConvertFromInvariantString ("20, 10, 20, 10"); } }

		public static double ActivityCellHeight { get { return TemplateStyleSerializer.SharedSerializer.ActivityCellHeight; } }

		public static string DateFont { get { return AppStylesheet.FontFromKey (TemplateStyleSerializer.SharedSerializer.DateFont); } }

		/// <summary>
		/// Font attributes come from the same key as the font family, so one JSON entry sets both.
		/// </summary>
		public static FontAttributes DateFontAttribute { get { return AppStylesheet.FontAttributeFromFontKey (TemplateStyleSerializer.SharedSerializer.DateFont); } }

		public static string DescriptionFont { get { return AppStylesheet.FontFromKey (TemplateStyleSerializer.SharedSerializer.DescriptionFont); } }

		public static FontAttributes DescriptionFontAttribute { get { return AppStylesheet.FontAttributeFromFontKey (TemplateStyleSerializer.SharedSerializer.DescriptionFont); } }

		public static double DateFontSize { get { return TemplateStyleSerializer.SharedSerializer.DateFontSize; } }

		public static double ActivityFontSize { get { return TemplateStyleSerializer.SharedSerializer.ActivityFontSize; } }

		public static string PointFont { get { return AppStylesheet.FontFromKey (TemplateStyleSerializer.SharedSerializer.PointFont); } }

		public static FontAttributes PointFontAttribute { get { return AppStylesheet.FontAttributeFromFontKey (TemplateStyleSerializer.SharedSerializer.PointFont); } }

		public static double PointFontSize { get { return TemplateStyleSerializer.SharedSerializer.PointFontSize; } }

		/// <summary>
		/// Width of the activity icon column in layout units; Spacing is the gap on each side of
		/// the text column.
		/// </summary>
		public static double ImageWidth { get { return 44; } }

		public static double Spacing { get { return 5; } }

	}
}
