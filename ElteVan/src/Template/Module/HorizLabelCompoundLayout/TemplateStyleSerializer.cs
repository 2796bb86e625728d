/*
 * Holds this layout's style values as read from the
 * TemplateModuleHorizLabelCompoundLayoutStylesheet.json resource; padding, colour and font entries
 * stay strings for callers to parse or resolve.
 */
using ElteVan.GUI.Helpers;
using Xamarin.Forms;

namespace ElteVan.Template.Module.HorizLabelCompoundLayout {
	public class TemplateStyleSerializer {
		static public TemplateStyleSerializer _serializer;

		/// <summary>
		/// Reads and deserialises the resource on first access, then returns that same instance on
		/// every later access.
		/// </summary>
		static public TemplateStyleSerializer SharedSerializer {
			get {
				if (_serializer == null) {
					var _resourceReader = new ResourceReader ("TemplateModuleHorizLabelCompoundLayoutStylesheet.json");
					_serializer = _resourceReader.ReadJsonAs<TemplateStyleSerializer> ();
				}
				return _serializer;
			}
		}

		public double HorizSpacing{ get; set; }

		public double CellHeight{ get; set; }

		public string ContentPadding{ get; set; }

		public string BackgroundPadding{ get; set; }

		public string BackgroundColor{ get; set; }

		public string TileContentPadding{ get; set; }

		public string TileBackgroundPadding{ get; set; }

		public string TileBackgroundColor{ get; set; }

		public string BadgeFont{ get; set; }

		public string BadgeColor{ get; set; }

		public double BadgeFontSize{ get; set; }
	}
}
