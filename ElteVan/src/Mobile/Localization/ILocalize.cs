// Helpful Links
//
// http://developer.xamarin.com/recipes/ios/other_ios/localization/select_the_device's_default_language/
// http://stackoverflow.com/questions/2105057/how-to-detect-language-in-ios
// http://blog.xamarin.com/part-3-using-the-ios-and-android-platform-localization-mechanisms/

using System.Globalization;

namespace ElteVan.Mobile.Localization
{
	/// <summary>
	/// Supplies the current CultureInfo, so callers can get culture-aware formatting and resource
	/// lookup through the System.Globalization type.
	/// </summary>
	public interface ILocalize
	{
		CultureInfo GetCurrentCultureInfo();
	}
}
