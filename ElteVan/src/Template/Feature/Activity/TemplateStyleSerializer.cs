/*
 * Plain settings object filled from the bundled TemplateFeatureActivityStylesheet.json; colours
 * and fonts are held as keys that the stylesheet resolves, and sizes as numbers.
 */
using Xamarin.Forms;

using ElteVan.GUI.Helpers;

namespace ElteVan.Template.Feature.Activity
{
	public class TemplateStyleSerializer
	{
		public TemplateStyleSerializer ()
		{
		}

		public static TemplateStyleSerializer _serializer;

		/// <summary>
		/// Loaded on first read and then reused; setting the public _serializer field to null makes
		/// the next read load the JSON again.
		/// </summary>
		public static TemplateStyleSerializer SharedSerializer {
			get {
				if (_serializer == null) {
					var resourceReader = new ResourceReader ("TemplateFeatureActivityStylesheet.json");
					_serializer = resourceReader.ReadJsonAs<TemplateStyleSerializer> ();
				}
				return _serializer;
			}
		}

		public string FontColor { get; set; }

		public string BackgroundColor { get; set; }

		public string CellBackgroundColor { get; set;}

		public double ActivityCellHeight { get; set; }

		public string DateFont { get; set; }

		public string DescriptionFont { get; set; }

		public double DateFontSize { get; set; }

		public double ActivityFontSize { get; set; }

		public string PointFont { get; set; }

		public double PointFontSize { get; set; }
	}
}
