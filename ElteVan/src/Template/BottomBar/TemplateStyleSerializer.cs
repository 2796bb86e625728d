/*
 * Loads the bottom bar style settings from the TemplateBottomBarStylesheet.json resource once and
 * shares that instance through SharedSerializer. The settings are stored as raw strings, numbers
 * and flags, and other code turns them into actual colors and fonts. Any code can read or replace
 * the instance, because the cached field is public and the properties have public setters.
 */
using ElteVan.GUI;
using ElteVan.GUI.Contracts;
using ElteVan.GUI.Helpers;
using Xamarin.Forms;

namespace ElteVan.Template.BottomBar
{
	/// <summary>
	/// Holds the settings read from TemplateBottomBarStylesheet.json. A class of the same name in
	/// ElteVan.Template.Feature.Keyword is a separate type that reads its own file.
	/// </summary>
	public class TemplateStyleSerializer
	{
		/// <summary>
		/// The cached shared instance. It is public, so assigning it directly replaces or clears
		/// what SharedSerializer returns.
		/// </summary>
		public static TemplateStyleSerializer _serializer;
		public TemplateStyleSerializer ()
		{
		}
		public static TemplateStyleSerializer SharedSerializer
		{
			get
			{
				// The resource is read only while the cache is null. If ReadJsonAs returns null,
				// the field stays null and the next access reads the file again.
				if (_serializer == null) {
					var resourceReader = new ResourceReader ("TemplateBottomBarStylesheet.json");
					_serializer = resourceReader.ReadJsonAs<TemplateStyleSerializer> ();
				}
				return _serializer;
			}
		}

		#region StylesheetProperties

		/// <summary>
		/// Colors and fonts are stored as strings rather than resolved values. Members that the
		/// file does not set keep their C# defaults: null, 0 or false.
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

		public string BottomBarColor { get; set; }
		public string BottomBarFontColor { get; set; }
		public string BottomBarBadgeColor { get; set; }

		public string NavigationBarFont { get; set; }
		public string ModalHeaderFont { get; set; }
		public string BottomBarFont { get; set; }
		/// <summary>
		/// A flag only; this type never changes any text itself.
		/// </summary>
		public bool UpperCaseHeaderTitleText { get; set; }

		public double NavigationBarHeight { get; set; }
		public double ModalHeaderHeight { get; set; }
		public double ModalHeaderFontSize { get; set; }
		public double BottomBarHeight { get; set; }
		public double BottomBarFontSize { get; set; }

		public string BottomBarBadgeFont { get; set; }
		public double BottomBarBadgeFontSize { get; set; }
		public double BottomBarUserImageSize { get; set; }

		public double HomeStackSpacing { get; set; }

		public double FeatureMenuHeaderFontSize { get; set; }
		public double FeatureMenuHeaderHeight { get; set; }

		public double NavigationBarFontSize { get; set; }

		public bool ShowNavigationHeaderOnHome { get; set; }

		#endregion
	}
}
