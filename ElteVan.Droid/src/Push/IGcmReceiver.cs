/*
 * Declares a receive callback that takes an Android Context and Intent.
 */
using Android.OS;

namespace ElteVan.Droid.Push
{
    public interface IGcmReceiver
    {
        void OnReceive(Android.Content.Context context, Android.Content.Intent intent);
    }
}
