/*
 * Gives shared code the screen size in density-independent units, registered with the
 * Xamarin.Forms DependencyService; each call reads the default display's metrics afresh.
 */
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Util;

using Java.Interop;

using Xamarin.Forms;

using ElteVan.GUI.Services.Contracts;


[assembly: Dependency(typeof(ElteVan.Droid.AndroidScreenSize))]
namespace ElteVan.Droid
{
	public class AndroidScreenSize : IScreenSize
	{
		public AndroidScreenSize()
		{
		}

		public Xamarin.Forms.Size GetScaledScreenSize()
		{
			var c = Android.App.Application.Context;
			// The window service comes back as a Java object, so it is cast to IWindowManager to
			// reach the default display.
			var w = c.GetSystemService(Android.Content.Context.WindowService).JavaCast<IWindowManager>();
			var m = new DisplayMetrics();
			w.DefaultDisplay.GetMetrics(m);
			// Dividing by Density gives sizes in density-independent units, e.g. 1080x1920 pixels at 3.0
			// returns 360x640.
			return new Xamarin.Forms.Size(m.WidthPixels/m.Density, m.HeightPixels/m.Density);
		}
	}
}
