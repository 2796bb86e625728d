/*
 * Reads and sets the screen brightness of the current activity's window, and gives a short
 * vibration, both through MainActivity's current activity.
 */
using System;
using Android.Views;
using Xamarin.Forms.Platform.Android;
using ElteVan.GUI.Contracts;
using Android.OS;
using Android.Content;

namespace ElteVan.Droid.Services.Impl
{
    public class AndroidDeviceControl : IDeviceControl
    {
        public double ScreenBrightness
        {
            get
            {
                var activity = MainActivity.GetActivity();
                if (activity == null)
                {
                    // Android also uses -1 for no brightness override, so a missing activity reads
                    // as following the system setting.
                    return -1;
                }
                return activity.Window.Attributes.ScreenBrightness;
            }
            set
            {
                var activity = MainActivity.GetActivity();
                // Clamped to the range -1 to 1, so 1.5 becomes 1 and -3 becomes -1. Assigning
                // Attributes back is what applies the change.
                value = Math.Max(-1, value);
                value = Math.Min(1, value);

                var window = activity.Window;
                var layoutParams = window.Attributes;
                layoutParams.ScreenBrightness = (float)value;
                window.Attributes = layoutParams;
            }
        }

        public void ShortVibrate()
        {
            try
            {
                if (MainActivity.GetActivity() != null)
                {
                    ((Vibrator)MainActivity.GetActivity().GetSystemService(Context.VibratorService)).Vibrate(100);
                }
            }
            catch
            {
                App.LoggerService.WriteMessage("FAILED TO VIBRATE PHONE");
            }
        }
    }
}
