/*
 * Opens the store page for this package. It tries a market: link first and, if starting that
 * throws, the web store page. Failure of both is only logged, and nothing happens without a
 * current activity.
 */
using System;
using ElteVan.Droid;
using ElteVan.GUI.Services.Contracts;
using Android.Content;
using Android.Net;

namespace ElteVan.Droid.Services.Impl
{
	public class AndroidAppRatingService 
		: IAppRatingService
	{
		public AndroidAppRatingService()
		{
		}

		public void Rate ()
		{
			if (MainActivity.GetActivity() != null) {
				var main = MainActivity.GetActivity ();

				string packageName = MainActivity.GetActivity().PackageName;
				try {
					var androidAppUri = new Android.Content.Intent (Intent.ActionView, Android.Net.Uri.Parse ("market://details?id=" + packageName));

					main.StartActivity (androidAppUri);
				} catch {
					try {
						var playUri = new Android.Content.Intent (Intent.ActionView, Android.Net.Uri.Parse ("http://play.google.com/store/apps/details?id=" + packageName));

						main.StartActivity (playUri);
					} catch (System.Exception ex) {
						App.LoggerService.WriteMessage (ex.Message);
					}
				}
			}
		}
	}
}
