using System.Collections.Generic;
using ElteVan.GUI.Helpers;
using ElteVan.Mobile.Localization;

namespace ElteVan
{
	/// <summary>
	/// The app's settings, read once from the embedded AppStrings.json. A key that is not there
	/// gives null.
	/// </summary>
	public static class AppStrings
	{
		private static Dictionary<string, string> _strings;
		private static string _overrideFile;

		/// <summary>
		/// A second embedded settings file whose keys replace the first file's: AdminAppStrings.json
		/// makes this the staff app. The host sets it before App is created.
		/// </summary>
		public static string OverrideFile
		{
			get { return _overrideFile; }
			set
			{
				_overrideFile = value;
				_strings = null;
			}
		}

		private static Dictionary<string, string> Strings
		{
			get
			{
				if (_strings == null)
				{
					var strings = new ResourceReader ("AppStrings.json").ReadJsonAs<Dictionary<string, string>> ();
					if (OverrideFile != null)
					{
						foreach (var pair in new ResourceReader (OverrideFile).ReadJsonAs<Dictionary<string, string>> ())
						{
							strings [pair.Key] = pair.Value;
						}
					}
					_strings = strings;
				}
				return _strings;
			}
		}

		public static string GetString (string key)
		{
			string value;
			return Strings.TryGetValue (key, out value) ? value : null;
		}

		/// <summary>
		/// The localized resource of that name, else the setting.
		/// </summary>
		public static string GetLocalizedString (string key)
		{
			return AppResources.ResourceManager.GetString (key, AppResources.Culture) ?? GetString (key);
		}
	}
}
