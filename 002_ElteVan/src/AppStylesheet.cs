using Xamarin.Forms;

namespace ElteVan
{
	/// <summary>
	/// Only the colour lookup that the core's URL tokens need, until the full theme in
	/// GUI/Views/AppStylesheet.cs comes into the build; this file goes then. A "#RRGGBB" value is
	/// read as hex, anything else gives Color.Default.
	/// </summary>
	public static class AppStylesheet
	{
		public static Color ColorFromKey (string key)
		{
			return key != null && key.StartsWith ("#") ? Color.FromHex (key) : Color.Default;
		}
	}
}
