/*
 * Opens the Android share chooser with a plain-text send intent built from the given text and URL.
 */
using System;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Net;
using ElteVan.GUI.Services.Contracts;
using Android.Widget;
using Xamarin.Forms.Platform.Android;

namespace ElteVan.Droid.Services.Impl
{
    public class AndroidSharingService : ISharingService
    {
        public void Share(string text, string urlString)
        {
            bool shareable = false;

            var sendIntent = new Intent();
            sendIntent.SetAction(Intent.ActionSend);
            sendIntent.SetType("text/plain");
            // The text goes in as the subject and the URL as the body text. The URL is added only
            // when it is a well-formed absolute URI.
            if (!String.IsNullOrEmpty(text))
            {
                shareable = true;
                sendIntent.PutExtra(Intent.ExtraSubject, text);
            }

            if (!String.IsNullOrEmpty(urlString) && System.Uri.IsWellFormedUriString(urlString, UriKind.Absolute))
            {
                shareable = true;
                sendIntent.PutExtra(Intent.ExtraText, urlString);
            }

            // If neither value qualifies, no chooser is shown and the call does nothing.
            if (shareable)
            {
                MainActivity.GetActivity().StartActivity(Intent.CreateChooser(sendIntent, AppStrings.GetLocalizedString("Share")));
            }
        }
    }
}
