/*
 * Puts a string on the Android clipboard as a plain-text clip whose label is the given key.
 */
using System;
using Android.Content;
using ElteVan.GUI.Services.Contracts;
using Xamarin.Forms.Platform.Android;

namespace ElteVan.Droid.Services.Impl
{
    public class AndroidClipboardService : IClipboardService
    {
        public void CopyString(string key, string stringToCopy)
        {
            // If either value is null or empty, nothing is copied.
            if (String.IsNullOrEmpty(stringToCopy) || String.IsNullOrEmpty(key))
            {
                return;
            }

            var clipboardManager = MainActivity.GetActivity().GetSystemService(Context.ClipboardService) as ClipboardManager;

            // A failed cast leaves the clipboard untouched.
            if (clipboardManager != null)
            {
                var clip = new ClipData(key, new[] { "text/plain" }, new ClipData.Item(stringToCopy));
                clipboardManager.PrimaryClip = clip;
            }
        }
    }
}
