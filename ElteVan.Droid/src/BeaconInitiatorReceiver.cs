using Android.App;
using Android.Content;
using Android.Gms.Common;
using Android.Gms.Common.Apis;
using Android.Gms.Location;
using Android.OS;
using Autofac;
using ElteVan.Domain;
using ElteVan.GUI.Contracts;
using ElteVan.GUI.Helpers;
using ElteVan.GUI.Services.Contracts;
using System;
using ElteVan.Droid.Services;

namespace ElteVan.Droid
{
    [BroadcastReceiver(Enabled = false)]
    [IntentFilter(new[] { "com.eltevan.beacon.START" })]
    [IntentFilter(new[] { "com.eltevan.beacon.STOP" })]
    [IntentFilter(new[] { Intent.ActionPowerDisconnected })]
    [IntentFilter(new[] { Intent.ActionBootCompleted })]
    [IntentFilter(new[] { Android.Bluetooth.BluetoothAdapter.ActionStateChanged })]
    public class BeaconInitiatorReceiver : BroadcastReceiver, GoogleApiClient.IConnectionCallbacks, GoogleApiClient.IOnConnectionFailedListener
    {
        private GoogleApiClient _mGoogleAPIClient;

        private Context _context;
        private bool _isDisabled;

        public BeaconInitiatorReceiver()
        {
            // Receivers may be created by the system after boot or a broadcast without the app
            // having run, so the container is built here if missing.
            if (App.Container == null)
                MainActivity.InitializeDependencies();
        }

        /// <summary>
        /// This method spins the location/beacon servicing into motion.
        /// </summary>
        public override void OnReceive(Context context, Intent intent)
        {
            if (!App.BeaconsEnabled)
                return;

            // Kept so the context check and the pending intent can use it later, after the
            // asynchronous connect.
            _context = context;

            var localNotifier = App.Container.Resolve<ILocalNotification>();
            var settingsStorage = App.Container.Resolve<IPersistService>();
            var crossAppStorage = App.Container.Resolve<ICrossAppStorage>();

            // Make sure our implementations of ILocalNotification, IPersistService and ICrossAppStorage have a context
            this.ConfirmContextExists(localNotifier);
            this.ConfirmContextExists(settingsStorage);
            this.ConfirmContextExists(crossAppStorage);

            // An explicit STOP always disables; any other action takes the user's stored beacon
            // consent.
            if (intent.Action == "com.eltevan.beacon.STOP")
            {
                _isDisabled = true;
            }
            else
            {
                var isForThisBusiness = false;
                // The stored consent decides; isForThisBusiness only tells whether it is this business's.
                if (!settingsStorage.GetValue<bool>(Constants.UserAllowedBeacons, out isForThisBusiness))
                    _isDisabled = true;
                else
                    _isDisabled = false;
            }

            if (_isDisabled)
                BeaconHelper.SharedHelper.ClearRegisteredBeacons();

            // This action is not among the receiver's intent filters, so it only reaches here if
            // sent directly to this class.
            if (intent.Action == "com.eltevan.beacon.LT_RANGE_BEACON")
                return;

            // The first call connects and waits for OnConnected; later calls on the same instance
            // go straight to the request or removal.
            if (_mGoogleAPIClient == null)
            {
                _mGoogleAPIClient = new GoogleApiClient.Builder(_context)
                    .AddConnectionCallbacks(this)
                    .AddOnConnectionFailedListener(this)
                    .AddApi(LocationServices.API)
                    .Build();

                // Connect is asynchronous, so the location request is made in OnConnected, not
                // here.
                _mGoogleAPIClient.Connect();
            }

            else
            {
                this.RequestLocationUpdates();
            }
        }

        #region IConnectionCallbacks Implementation

        /// <summary>
        /// Is called by GCC upon connection, this is requisite method to initiate location services and servicing.
        /// </summary>
        /// <param name="connectionHint"></param>
        public void OnConnected(Bundle connectionHint)
        {
            var localNotifier = App.Container.Resolve<ILocalNotification>();
            var settingsStorage = App.Container.Resolve<IPersistService>();
            var crossAppStorage = App.Container.Resolve<ICrossAppStorage>();

            // Make sure our implementations of ILocalNotification, IPersistService and ICrossAppStorage have a context
            this.ConfirmContextExists(localNotifier);
            this.ConfirmContextExists(settingsStorage);
            this.ConfirmContextExists(crossAppStorage);

            // _isDisabled was set by the OnReceive that started this connection.
            if (!_isDisabled)
            {
                this.RequestLocationUpdates();
            }
            else
            {
                this.RemoveLocationUpdates();
            }
        }

        public void OnConnectionSuspended(int cause)
        {
        }
        #endregion

        #region IConnectionFailedListener

        public void OnConnectionFailed(ConnectionResult result)
        {
            // Broadcast to IAppMasterController, so it can show Google Dialog to suggest reconnect with Google Services
            var currentActivity = MainActivity.GetActivity();
            // Without a foreground activity there is nothing to show the dialog, so the failure is
            // dropped.
            if (currentActivity != null && result != null)
            {
                var intent = new Intent("com.eltevan.user.GOOGLE_SERVICE_CONNECTION_FAILED");
                intent.PutExtra("com.eltevan.user.CONNECTION_RESULT", result);
                MainActivity.GetActivity().SendBroadcast(intent);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// After GCM/Google service states connection(connected/failed), this adds concrete implmentation to have beacon / location updates whatever you wanna call it begin.
        /// </summary>
        private void RequestLocationUpdates()
        {
            // Check to see if we've been connected
            if (_mGoogleAPIClient == null || !_mGoogleAPIClient.IsConnected)
            {
                // Nothing is retried; the next broadcast or connection triggers another attempt.
                App.LoggerService.WriteMessage("*** UNABLE TO REQUEST LOCATION UPDATES: _mGoogleAPIClient NOT CONNECTED ***");
                return;
            }

            // If beacons not used we want to make sure there are no original requests for location so that the power drain decreases
            if (!UserBeaconPreference.BeaconsSupported || UserBeaconPreference.DeniedRequest)
            {
                this.RemoveLocationUpdates();
                return;
            }

            var authService = App.Container.Resolve<IAuthService>();
            // Location is not requested when the stored credential belongs to another business, so
            // visits are not tied to the wrong business.
            var credentialForThisBusiness = authService.IsCredentialForThisBusiness();

            // Check to see if we're disabled, in which case we only want to listen at an interval. 
            // Check to see if the Auth credential is associated with this business, 
            // if it isn't the user has signed moved to another ElteVan affiliated business with their Facebook
            // then we don't need to proceed in requesting location updates because we don't want to associate this
            // with the new business.
            // Check to see if Beacons are enabled, we don't want to waste cycles requesting
            if (!_isDisabled && credentialForThisBusiness && App.BeaconsEnabled)
            {
                App.LoggerService.WriteMessage("Requesting location updates...");
                LocationServices.FusedLocationApi.RequestLocationUpdates(_mGoogleAPIClient, this.GetLocationRequest(), this.GetLocationServicePendingIntent());
            }
            else
            {
                this.RemoveLocationUpdates();
            }
        }

        /// <summary>
        /// After GCM/Google service states connection(connected/failed), this spins the beacons/location tasks down so we don't drain the battery
        /// </summary>
        private void RemoveLocationUpdates()
        {
            // Beacon listening is stopped before the connection check, so it stops even when
            // location updates cannot be removed.
            BackgroundBeaconService.StopListening(false);

            // Check to see if we've been connected
            if (_mGoogleAPIClient == null || !_mGoogleAPIClient.IsConnected)
            {
                App.LoggerService.WriteMessage("*** UNABLE TO REMOVE REQUEST FOR LOCATION UPDATES: _mGoogleAPIClient NOT CONNECTED ***");
                return;
            }

            // The pending intent must match the one used for the request (same service, request
            // code 0) or the removal matches nothing.
            LocationServices.FusedLocationApi.RemoveLocationUpdates(_mGoogleAPIClient, this.GetLocationServicePendingIntent());
        }

        /// <summary>
        /// The interval for location updates that drive Altbeacon library.
        /// </summary>
        private LocationRequest GetLocationRequest()
        {
            // Updates come about every 2 minutes and no faster than every 1.5 minutes at balanced
            // power, limiting battery use.
            return new LocationRequest()
                .SetInterval(120000) // 2 Minutes
                .SetFastestInterval(90000) // 1.5 Minutes
                .SetPriority(LocationRequest.PriorityBalancedPowerAccuracy);
        }

        /// <summary>
        /// Gets the location service pending intent.
        /// </summary>
        private PendingIntent GetLocationServicePendingIntent()
        {
            PendingIntent pendingIntent = null;

            // With no context set (no OnReceive yet) the pending intent is null.
            if (_context != null)
                pendingIntent = PendingIntent.GetService(_context, 0, new Intent(_context, typeof(BackgroundBeaconService)), PendingIntentFlags.CancelCurrent);

            return pendingIntent;
        }

        private void ConfirmContextExists(object anObjectThatMayRequireContext)
        {
            if (anObjectThatMayRequireContext is IRequiresContext)
            {
                var localNotification = (IRequiresContext)anObjectThatMayRequireContext;
                // An existing context is never replaced; a context is only filled in where none is
                // set yet.
                if (localNotification.Context == null && _context != null)
                {
                    localNotification.Context = _context;
                }
            }
        }

        #endregion
    }
}
