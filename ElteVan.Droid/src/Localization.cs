/*
 * Gives shared code the device culture by converting the default Java locale to a .NET culture
 * name. If .NET rejects the converted name, it falls back to "en".
 */
using System.Globalization;
using Java.Util;
using ElteVan.Droid;
using ElteVan.Mobile.Localization;

[assembly:Xamarin.Forms.Dependency(typeof(Localization))]
namespace ElteVan.Droid
{
	public class Localization : ILocalize
	{
		public Localization()
		{
		}

		public CultureInfo GetCurrentCultureInfo()
		{
			CultureInfo nci = null;

			try {
				Locale androidLocale = Locale.Default;
				var netLanguage = androidLocale.ToString().Replace("_", "-"); // turns pt_BR into pt-BR
				nci = new CultureInfo(netLanguage);
			} catch {
				nci = new CultureInfo("en");
			}

			return nci;
		}
	}
}
