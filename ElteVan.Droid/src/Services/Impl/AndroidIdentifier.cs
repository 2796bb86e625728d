/*
 * Returns the device's Settings.Secure Android ID, read through the current activity's content
 * resolver, or null when no activity is available.
 */
using ElteVan.GUI.Services.Contracts;
using Android.Content;
using Android.Provider;

namespace ElteVan.Droid.Services.Impl
{
	public class AndroidIdentifier : IIdentifier
	{
		public AndroidIdentifier()
		{
		}

		public string GetID ()
		{
			if (MainActivity.GetActivity () != null) {
				var context = MainActivity.GetActivity ();
				return Settings.Secure.GetString (context.ContentResolver, Settings.Secure.AndroidId);
			}

			return null;
		}
	}
}
