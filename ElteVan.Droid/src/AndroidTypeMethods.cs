/*
 * Exposes Type.IsAssignableFrom to shared code as a generic call, true when a value of sourceType
 * can be assigned to T.
 */
using System;
using Android.Content;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using ElteVan.GUI.Services.Contracts;

namespace ElteVan.Droid
{
	public class AndroidTypeMethods : ITypeMethods
	{
		public AndroidTypeMethods() {
		}

		#region ITypeMethods implementation

		public bool IsAssignableFrom<T>(Type sourceType) {
			return typeof(T).IsAssignableFrom(sourceType);
		}

		#endregion
	}
}
