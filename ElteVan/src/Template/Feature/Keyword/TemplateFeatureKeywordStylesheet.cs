/*
 * Provides the keyword page's colors, fonts and sizes as static properties. Each property reads a
 * raw key or number from a settings object and, where needed, turns it into a Color, font name or
 * FontAttributes through AppStylesheet. The settings object is loaded once, from the
 * TemplateFeatureKeywordStylesheet.json resource. The name TemplateStyleSerializer here refers to
 * the class declared below in this namespace, not to the bottom bar class of the same name. Every
 * property read looks the value up again, so replacing the cached serializer changes later
 * results.
 */
using Xamarin.Forms;
using ElteVan.GUI;
using ElteVan.GUI.Contracts;

namespace ElteVan.Template.Feature.Keyword
{
	public static class TemplateFeatureKeywordStylesheet
	{
		public static Color BackgroundColor { get { return AppStylesheet.ColorFromKey(TemplateStyleSerializer.SharedSerializer.BackgroundColor); } }

		public static Color FormValueBackgroundColor { get { return AppStylesheet.ColorFromKey(TemplateStyleSerializer.SharedSerializer.FormValueBackgroundColor); } }
		public static Color FormValueErrorColor { get { return AppStylesheet.ColorFromKey(TemplateStyleSerializer.SharedSerializer.FormValueErrorColor); } }
		public static Color FormTextColor { get { return AppStylesheet.ColorFromKey(TemplateStyleSerializer.SharedSerializer.FormTextColor); } }
		public static string FormValueFont { get { return AppStylesheet.FontFromKey(TemplateStyleSerializer.SharedSerializer.FormValueFont); } }
		/// <summary>
		/// The attribute comes from the same key as FormValueFont, so the font name and its weight
		/// or style come from one setting.
		/// </summary>
		public static FontAttributes FormValueFontAttribute { get { return AppStylesheet.FontAttributeFromFontKey(TemplateStyleSerializer.SharedSerializer.FormValueFont); } }
		/// <summary>
		/// Passed through without change. If the file has no value, this is 0.
		/// </summary>
		public static double FormValueFontSize { get { return TemplateStyleSerializer.SharedSerializer.FormValueFontSize; } }

		public static Color SubmitButtonColor { get { return AppStylesheet.ColorFromKey(TemplateStyleSerializer.SharedSerializer.SubmitButtonColor); } }
		/// <summary>
		/// Worked out again on every read by darkening the current SubmitButtonColor, so it always
		/// matches the base color.
		/// </summary>
		public static Color SubmitButtonDepressedColor { get { return AppStylesheet.DarkenedColorFromColor(SubmitButtonColor); }}
		public static Color CancelButtonColor { get { return AppStylesheet.ColorFromKey(TemplateStyleSerializer.SharedSerializer.CancelButtonColor); } }
		public static Color CancelButtonDepressedColor { get { return AppStylesheet.DarkenedColorFromColor(CancelButtonColor); } }
	}

	/// <summary>
	/// Raw keyword page settings read from JSON. Strings are keys for AppStylesheet, and the double
	/// is a font size used as it is.
	/// </summary>
	public class TemplateStyleSerializer
	{
		public static TemplateStyleSerializer _serializer;		
		public TemplateStyleSerializer ()
		{
		}

		public static TemplateStyleSerializer SharedSerializer 
		{
			get
			{
				if(_serializer == null)
				{
					// Reads the keyword page's own resource file. A null result is not cached, so
					// the file is read again on the next access.
					var resourceReader = new GUI.Helpers.ResourceReader("TemplateFeatureKeywordStylesheet.json");
					_serializer = resourceReader.ReadJsonAs<TemplateStyleSerializer>();
				}
				return _serializer;
			}
		}

		#region StylesheetProperties

		public string BackgroundColor { get; set; }

		public string FormValueBackgroundColor 	{ get; set; }
		public string FormValueErrorColor 		{ get; set; }
		public string FormTextColor 			{ get; set; }
		public string FormValueFont 			{ get; set; }
		public double FormValueFontSize 		{ get; set; }

		public string SubmitButtonColor			{ get; set; }
		public string CancelButtonColor			{ get; set; }

		#endregion
	}
}
