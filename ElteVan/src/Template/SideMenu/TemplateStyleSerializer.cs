/*
 * Holds the side menu template settings loaded from the TemplateSideMenuStylesheet.json resource.
 * The resource is deserialized on the first SharedSerializer read and cached in the public static
 * field. The class shares its name with the HomeImage serializer but lives in a separate
 * namespace, with its own cache and resource.
 */
using ElteVan.GUI.Helpers;

namespace ElteVan.Template.SideMenu
{
	public class TemplateStyleSerializer
	{
		public static TemplateStyleSerializer _serializer;

		public static TemplateStyleSerializer SharedSerializer {
			get {
				if (_serializer == null) {
					var resourceReader = new ResourceReader ("TemplateSideMenuStylesheet.json");
					_serializer = resourceReader.ReadJsonAs<TemplateStyleSerializer> ();
				}
				return _serializer;
			}
		}

		/// <summary>
		/// Colors and fonts are kept as the raw strings from the resource, with no conversion or
		/// checking here.
		/// </summary>
		public string BackgroundColor { get; set; }
		public string DefaultActivityIndicator { get; set; }
		public string DefaultActivityOverlayColor { get; set; }
		public string HomeActivityIndicatorColor { get; set; }
		public string HomeActivityOverlayColor { get; set; }
		public string NavigationBarFontColor { get; set; }
		public string NavigationBarColor { get; set; }
		public string HomeNavigationBarColor { get; set; }
		public string ModalHeaderFontColor { get; set; }
		public string ModalBackgroundColor { get; set; }
		public string NavigationBarFont { get; set; }
		public string ModalHeaderFont { get; set; }
		public bool UpperCaseHeaderTitleText { get; set; }
		/// <summary>
		/// Heights, sizes and spacing are plain doubles taken as read from the JSON.
		/// </summary>
		public double NavigationBarHeight { get; set; }
		public double ModalHeaderHeight { get; set; }
		public double ModalHeaderFontSize { get; set; }
		public double HomeStackSpacing { get; set; }
		public double NavigationBarFontSize { get; set; }
		public bool ShowNavigationHeaderOnHome { get; set; }
		public double UserBarHeight { get; set; }
		public double UserBarImageSize { get; set; }
		public string UserBarBackgroundColor { get; set; }
		public string UserBarFont { get; set; }
		public double UserBarFontSize { get; set; }
		public string UserBarFontColor { get; set; }
		public string BadgeFont { get; set; }
		public double BadgeFontSize { get; set; }
		public string BadgeColor { get; set; }
		public string BadgeFontColor { get; set; }
	}

}
