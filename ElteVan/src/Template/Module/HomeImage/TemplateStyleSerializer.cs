/*
 * Holds the home image cell defaults loaded from the TemplateModuleHomeImageStylesheet.json
 * resource. SharedSerializer reads and deserializes that resource on first access and returns the
 * cached instance after that.
 */
using ElteVan.GUI.Helpers;

namespace ElteVan.Template.Module.HomeImage
{
	public class TemplateStyleSerializer
	{
		public static TemplateStyleSerializer _serializer;

		public static TemplateStyleSerializer SharedSerializer {
			get {
				if (_serializer == null) {
					var resourceReader = new ResourceReader ("TemplateModuleHomeImageStylesheet.json");
					_serializer = resourceReader.ReadJsonAs<TemplateStyleSerializer> ();
				}
				return _serializer;
			}
		}

		public double CellHeight { get; set; }
		public string BackgroundColor { get; set; }
		public string BackgroundPadding { get; set; }
		public string ContentPadding { get; set; }
	}

}
