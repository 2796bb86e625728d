/*
 * Reports whether the device has a network connection, using the application context so no
 * activity is needed.
 */
using Android.Net;
using ElteVan.GUI.Services.Contracts;
using Android.App;

namespace ElteVan.Droid
{
    public class AndroidNetworkConnectionService : INetworkConnectionService
    {
        public AndroidNetworkConnectionService()
        {
        }

        #region INetworkConnectionService implementation

        public bool IsNetworkAvailable()
        {
            var context = global::Android.App.Application.Context;
            var conectivityManager = (ConnectivityManager)context.GetSystemService(Android.Content.Context.ConnectivityService);
            var activeConnection = conectivityManager.ActiveNetworkInfo;
            // A null value means there is no active network, and a network that exists but is not
            // connected also counts as unavailable.
            if ((activeConnection != null) && activeConnection.IsConnected)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        #endregion
    }
}
