/*
 * Handles the platform's token refresh callback by starting AndroidPushTokenService, which fetches
 * a new registration token and stores it for later push registration.
 */
using Android.App;
using Android.Content;
using Android.Gms.Gcm;
using Android.Gms.Gcm.Iid;

namespace ElteVan.Droid
{
    [Service(Exported = false), IntentFilter(new[] { "com.google.android.gms.iid.InstanceID" })]
    public class AndroidInstanceIDListenerService : InstanceIDListenerService
    {
        /// <summary>
        /// Called when [token refresh].
        /// </summary>
        public override void OnTokenRefresh()
        {
            var intent = new Intent(this, typeof(AndroidPushTokenService));
            // The token fetch happens in that service, not in this callback.
            this.StartService(intent);
        }
    }
}
