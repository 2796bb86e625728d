/*
 * Looks up a drawable resource by name and returns its minimum size in density-independent units,
 * or 0x0 when no drawable of that name exists. GetBackgroundPointImageSize is that lookup for
 * "pointbackground".
 */
using System;

using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;

using Xamarin.Forms;

using ElteVan.GUI.Services.Contracts;
using System.Net.Http;

namespace ElteVan.Droid.Services.Impl
{
	public class AndroidImageMeasurement : IImageMeasurement
	{
		public AndroidImageMeasurement ()
		{ }

		public Size GetBackgroundPointImageSize()
		{
			return GetImageSizeForResourceNamed ("pointbackground");
		}

		public Size GetImageSizeForResourceNamed(string resourceName)
		{
			// Only the text before the first dot is used, so "pointbackground.png" looks up the
			// drawable "pointbackground".
			resourceName = resourceName.Split (new string[] { "." }, StringSplitOptions.RemoveEmptyEntries) [0];
			var context = Android.App.Application.Context;
			var ress = context.Resources;
			var dm = ress.DisplayMetrics;

			var id = context.Resources.GetIdentifier (resourceName, "drawable", context.PackageName);
			if (id == 0)
				return new Size (0, 0);

			var d = ress.GetDrawableForDensity (id, dm.DensityDpi);
			// Like the screen size, minimum pixel size is divided by Density to match it.
			return new Size (d.MinimumWidth / dm.Density, d.MinimumHeight / dm.Density);
		}
	}
}
