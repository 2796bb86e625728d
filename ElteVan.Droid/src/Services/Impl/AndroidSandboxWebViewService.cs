/*
 * Opens a URL in a Custom Tab on the current activity, but only when it is a non-empty,
 * well-formed absolute URI. Anything else is ignored without notice. NoHistory keeps the tab out
 * of the back stack.
 */
using System;
using ElteVan.GUI.Services.Contracts;
using ElteVan.Droid;
using Android.Content;
using Android.Support.CustomTabs;
using Android.Net;

namespace ElteVan.Droid.Services.Impl
{
	public class AndroidSandboxWebViewService : ISandboxWebViewService
	{
		public AndroidSandboxWebViewService()
		{
			
		}

		public void PresentUrl (string url)
		{
			if (!string.IsNullOrEmpty (url) && System.Uri.IsWellFormedUriString (url, UriKind.Absolute)) {
				var builder = new CustomTabsIntent.Builder ();
				var customTabsIntent = builder.Build ();
				customTabsIntent.Intent.SetFlags (ActivityFlags.NoHistory);
				customTabsIntent.LaunchUrl (MainActivity.GetActivity(), Android.Net.Uri.Parse (url));
			}
		}
	}
}
