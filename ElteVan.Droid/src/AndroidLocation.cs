using System;
using System.Collections.Generic;
using System.Linq;
using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Locations;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Android.Util;
using Autofac;
using AltBeaconOrg.BoundBeacon;
using Android.Gms.Common;
using Java.Lang;
using Xamarin.Forms;
using Java.Interop;
using ElteVan.Domain;
using ElteVan.Domain.DTO.Business.V2;
using ElteVan.GUI.Helpers;
using ElteVan.GUI.Services.Contracts;

namespace ElteVan.Droid
{
	using BeaconManager = AltBeaconOrg.BoundBeacon.BeaconManager;
	using Region = AltBeaconOrg.BoundBeacon.Region;

	/// <summary>
	/// Location and beacon service. It caches the last fix in memory and in IPersistService, and it
	/// answers both the Google API client and the AltBeacon manager callbacks.
	/// </summary>
	public class AndroidLocation : Java.Lang.Object, ILocationService, 
		Android.Gms.Common.Apis.GoogleApiClient.IConnectionCallbacks,
		IRangeNotifier, IBeaconConsumer

	{
		const string LatKey = "LatKey";
		const string LonKey = "LonKey";

		bool _monitorBeacons;
		bool _locationStarted;

        /// <summary>
        /// The Google API client is built lazily from the current activity, so touching this before
        /// MainActivity exists builds the client with a null context.
        /// </summary>
        protected Android.Gms.Common.Apis.GoogleApiClient _mGoogleAPIClient 
		{ 
			get 
			{ 
				if (this.__mGoogleAPIClient == null)
					this.__mGoogleAPIClient = new Android.Gms.Common.Apis.GoogleApiClient.Builder (MainActivity.GetActivity ())
						.AddConnectionCallbacks (this)
						.AddApi (Android.Gms.Location.LocationServices.API)
						.Build ();
				return this.__mGoogleAPIClient;
			}
		}

		/// <summary>
		/// This stays null until an activity exists. Callers must check for null, because the value
		/// is only resolved once the container can be reached.
		/// </summary>
		protected IPersistService storage
		{
			get
			{
				if (_storage == null && MainActivity.GetActivity () != null)
				{
					_storage = App.Container.Resolve<IPersistService> ();
				}
				return _storage;
			}
		}

		Android.Gms.Common.Apis.GoogleApiClient __mGoogleAPIClient;
		IPersistService _storage;
		double _lat;
		double _lon;

		public AndroidLocation ()
		{
			// Permission changes replay whatever was requested before the answer came in. The
			// flags record the intent even when permission was missing at start time.
			MessagingCenter.Subscribe<object, bool>(this, Constants.LocationPermissionChanged,(sender,granted) =>
				{
					if(granted)
					{
						if(_locationStarted)
						{
							StartLocationUpdates();
						}
						if(_monitorBeacons)
						{
							StartMonitoringBeacons();
						}
					}
					else
					{
						StopLocationUpdates();
						StopMonitoringBeacons();
					}
				});
		}

		public double GetLat ()
		{
			// A latitude of exactly 0 counts as "not yet known", so a real fix on the equator is
			// read again from storage each time.
			if (this._lat != 0)
				return this._lat;

			if (this.storage != null) {
				bool value;

				// The found flag is ignored. A missing key gives default(double), which is 0, and
				// that keeps the value "unknown".
				this._lat = storage.GetValue<double> (LatKey, out value);
			}

			return this._lat;
		}

		public double GetLon ()
		{
			if (this._lon != 0)
				return this._lon;

			if (this.storage != null) {
				bool value;

				this._lon = storage.GetValue<double> (LonKey, out value);
			}

			return this._lon;
		}

		/// <summary>
		/// Gets the state of the location permission.
		/// </summary>
		/// <returns>The current permission state.</returns>
		protected PermissionState GetLocationPermission(bool requestIfDenied)
		{
			// This block reassigns the same value, so it changes nothing.
			if(requestIfDenied)
			{
				requestIfDenied = true;
			}

			// prior to android 6 there is not a concept, you are granted the permission via the manxifest
			if (Build.VERSION.SdkInt < BuildVersionCodes.M)
				return PermissionState.Granted;

			if (MainActivity.GetActivity () != null) {
				var activity = MainActivity.GetActivity ();

				var permissionGranted = ContextCompat.CheckSelfPermission (activity,Manifest.Permission.AccessFineLocation);
				// Denied with a rationale is reported as Denied. Denied with no rationale (first
				// ask, or "don't ask again") is reported as Unknown. Both ask again only when
				// requestIfDenied is set.
				if (permissionGranted == Android.Content.PM.Permission.Denied)
				{
					if (ActivityCompat.ShouldShowRequestPermissionRationale(activity, Manifest.Permission.AccessFineLocation))
					{
						if(requestIfDenied)
						{
							// The request is posted to the UI thread, so the result arrives later,
							// through the permission-changed message.
							Device.BeginInvokeOnMainThread (() => {
								ActivityCompat.RequestPermissions(activity, new [] { 
									Manifest.Permission.AccessFineLocation }, AndroidConstants.LT_LOCATION_REQUEST);
							});
						}
						return PermissionState.Denied;
					} 
					else 
					{
						if(requestIfDenied)
						{
							Device.BeginInvokeOnMainThread (() => {
								ActivityCompat.RequestPermissions(activity, new [] { 
									Manifest.Permission.AccessFineLocation }, AndroidConstants.LT_LOCATION_REQUEST);
							});
						}
						return PermissionState.Unknown;
					}
	            } else {
					return PermissionState.Granted;
	            }
			}
			// With no activity the state cannot be checked, so it is reported as Unknown.
			return PermissionState.Unknown;
		}

		public bool IsEnabled ()
		{
			var permission = GetLocationPermission (false);

			if (permission != PermissionState.Granted) {
				return false;
			}

			if (MainActivity.GetActivity () != null) {
				try {
					var context = MainActivity.GetActivity ();

					var locService = (LocationManager)(context).GetSystemService (Context.LocationService);//gets the loactions and returns as LocationManager object

					// Only the network provider is checked. A device with GPS alone reports false
					// here.
					if (locService.IsProviderEnabled (LocationManager.NetworkProvider)) {
						return true;
					}
				} catch (System.Exception ex) {
					App.LoggerService.WriteMessage ("Exception related to the LocationManager. " + ex.Message);
				}
			}

			return false;
		}


		public void StartLocationUpdates ()
		{
			// The intent is recorded before the permission check, so a later grant can resume
			// updates.
			this._locationStarted = true;

			if (this.GetLocationPermission (true) != PermissionState.Granted)
				return;

			// When the client is already connected, the last location is read right away instead
			// of waiting for OnConnected.
			if (!this._mGoogleAPIClient.IsConnected && !this._mGoogleAPIClient.IsConnecting)
				this._mGoogleAPIClient.Connect ();
			else if (this._mGoogleAPIClient.IsConnected)
				OnConnected(null);
		}

		public void StopLocationUpdates ()
		{
			this._locationStarted = false;

			this._mGoogleAPIClient.Disconnect ();
		}

		public bool SupportsBeacons ()
		{
			try
			{
				if(Xamarin.Forms.Forms.Context.PackageManager.HasSystemFeature(PackageManager.FeatureBluetoothLe) == true)
				{
					return true;
				}
			}
			catch(System.Exception ex)
			{
				App.LoggerService.WriteMessage (ex.Message);
			}

			return false;
		}

		public void StartMonitoringBeacons ()
		{
			if (!this.SupportsBeacons ())
				return;

			// The flag is set after the BLE check, so unsupported devices never replay monitoring
			// when permission is granted.
			this._monitorBeacons = true;

			if (this.GetLocationPermission (true) != PermissionState.Granted)
				return;

			if (MainActivity.GetActivity () != null) {

				var context = MainActivity.GetActivity ();
				var name = new ComponentName (context, 
					        Java.Lang.Class.FromType (typeof(BeaconInitiatorReceiver)));
				var pm = context.PackageManager;

				// BeaconInitiatorReceiver takes commands from the system, such as when the phone is booted. 
				// We disable it here so that we can control when we start scanning for beacons and sending results
				pm.SetComponentEnabledSetting
				(name, ComponentEnabledState.Disabled, ComponentEnableOption.DontKillApp);

				// Now we enable it in order to allow it to receive boot events from the system. Once it's active
				// it will privously start scanning for beacons (upon restart.)
				pm.SetComponentEnabledSetting
				(name, ComponentEnabledState.Enabled, ComponentEnableOption.DontKillApp);

				// This starts the ranging reciever (goes hand-in-hand with the BeaconInitiatorReceiver above)
				// Once this starts up, it will start scanning for beacons (even if the main app process dies)
				// and resends messages into the service so that the main app can get up-to-date beacon data
				context.SendBroadcast (new Intent (AndroidConstants.LT_START_BEACON));
			}
		}

		// SHUTDOWN

		public void StopMonitoringBeacons ()
		{
			this._monitorBeacons = false;

			if (MainActivity.GetActivity () != null) {

				BeaconHelper.SharedHelper.ClearRegisteredBeacons ();

				var context = MainActivity.GetActivity ();

				// First tell the BeaconRangedReceiver to turn off monitoring
				context.SendBroadcast (new Intent (AndroidConstants.LT_STOP_BEACON));

				// Then tell the BeaconInitiatorReceiver to disable itself -- this is a final way to shut down
				//	The ranged receiver, which We know to be healthy, and is checking heartbeats.
				var name = new ComponentName (context, 
					Java.Lang.Class.FromType (typeof(BeaconInitiatorReceiver)));
				var pm = context.PackageManager;


				pm.SetComponentEnabledSetting
					(name, ComponentEnabledState.Disabled, ComponentEnableOption.DontKillApp);
			}
		}

		#region beacons

		protected BeaconManager BeaconManager 
		{ 
			get 
			{ 
				if (this._beaconManager == null)
					this._beaconManager = BeaconManager.GetInstanceForApplication (MainActivity.GetActivity());
				return this._beaconManager;
			}
		}

		BeaconManager _beaconManager;
		private object regionLock = new object();
		List<Region> regionsToRange = new List<Region>();
		bool beaconManagerBinding;

		public bool RangingBeacons 
		{
			get
			{
				if(BeaconManager.RangedRegions != null && BeaconManager.RangedRegions.Count> 0)
				{
					return true;
				}

				return false;
			}
		}

		Action<IEnumerable<ElteVan.Domain.DTO.Business.V2.Beacon>> _rangedBeaconAction;

		/// <summary>
		/// Returns false when no callback was ever supplied. A null detect reuses the callback from
		/// the previous call.
		/// </summary>
		public bool StartRangingBeacon (ElteVan.Domain.DTO.Business.V2.Beacon beacon, Action<IEnumerable<ElteVan.Domain.DTO.Business.V2.Beacon>> detect = null)
		{
			if (!this.SupportsBeacons ())
				return false;

			if (detect != null)
				this._rangedBeaconAction = detect;
			else if (this._rangedBeaconAction == null)
				return false;

			var deviceSupport = DeviceSupportsBeacons (this.BeaconManager);
			// Bluetooth is present but turned off. A broadcast asks the app to prompt for it.
			if (deviceSupport == DeviceSupport.NotActive)
			{
				Intent intent = new Intent(AndroidConstants.LT_REQUEST_BLUETOOTH);
				MainActivity.GetActivity().SendBroadcast(intent);

				return false;
			}
			if (deviceSupport == DeviceSupport.NotAvailable)
				return false;

			this.StartLocationUpdates ();
			var region = this.ConvertBeaconToNative (beacon);
			// The region lock keeps this in step with OnBeaconServiceConnect. Regions queued while
			// binding is in progress are ranged once the connect callback drains the queue.
			lock (this.regionLock) {
				if (this.BeaconManager.IsBound (this) && this.beaconManagerBinding == false) {
					this.BeaconManager.StartRangingBeaconsInRegion (region);
				} else {
					// add it to the list to be processed
					this.regionsToRange.Add (region);

					// start the binding process
					if (this.beaconManagerBinding == false) {
						// The flag stops a second Bind while the first is still pending.
						this.beaconManagerBinding = true;
						BeaconManager.Bind (this);
					}
				}
			}
			return true;
		}

		public void StopRangingBeacon (ElteVan.Domain.DTO.Business.V2.Beacon beacon)
		{
			// A null beacon means stop all beacons. It also drops the callback, so any later start
			// must pass a new one.
			if (beacon == null) { // all beacons
				App.LoggerService.WriteMessage ("Will stop ranging ALL beacons");
				this._rangedBeaconAction = null;
				foreach(var region in this.BeaconManager.RangedRegions)
				{
					this.BeaconManager.StopRangingBeaconsInRegion (region);
				}
			
			} else { // single beacon
				foreach (var region in this.BeaconManager.RangedRegions) {
					// Regions are matched by unique id against beacon.Identifier, with case
					// ignored. Only the first match is stopped.
					if (string.Equals (beacon.Identifier, region.UniqueId, StringComparison.OrdinalIgnoreCase)) {
						App.LoggerService.WriteMessage ("Removing beacon from list: " + region.UniqueId);
						this.BeaconManager.StopRangingBeaconsInRegion (region);
						break;
					}
				}
			}

			// When nothing is left to range, the service is unbound and binding is marked
			// finished.
			if (this.BeaconManager.RangedRegions.Count == 0) {
				// return to passive scantime mode (don't kill the scan)
				this.BeaconManager.Unbind (this);
				this.beaconManagerBinding = false;
			}
		}

		DeviceSupport DeviceSupportsBeacons (BeaconManager manager)
		{
			try
			{
				// CheckAvailability returning false means Bluetooth is off, reported as NotActive.
				// The exception means the device has no BLE, reported as NotAvailable.
				if (!manager.CheckAvailability ()) {
					Android.Util.Log.Debug ("Debug", "*** BLE NOT AVAILABLE ***");
					return DeviceSupport.NotActive;

				} else {
					Android.Util.Log.Debug ("Debug", "*** BLE AVAILABLE ***");
					return DeviceSupport.Active;
				}
			} catch (BleNotAvailableException ex) {
				Android.Util.Log.Debug ("BleNotAvailableException", ex.Message);
				return DeviceSupport.NotAvailable;
			}
		}

		protected Region ConvertBeaconToNative (ElteVan.Domain.DTO.Business.V2.Beacon beacon)
		{
			Region region = null;
			// Major and minor values of -1 or below act as wildcards. A minor is used only when a
			// major is given. Example: Major 5, Minor -1 gives a region with uuid and major 5,
			// matching any minor.
			if (beacon.Major > -1 && beacon.Minor > -1) {
				region = new Region (beacon.Identifier, AltBeaconOrg.BoundBeacon.Identifier.Parse(beacon.ProximityUuid), AltBeaconOrg.BoundBeacon.Identifier.FromInt(beacon.Major), AltBeaconOrg.BoundBeacon.Identifier.FromInt(beacon.Minor));
			} else if (beacon.Major > -1) {
				region = new Region (beacon.Identifier, AltBeaconOrg.BoundBeacon.Identifier.Parse(beacon.ProximityUuid), AltBeaconOrg.BoundBeacon.Identifier.FromInt(beacon.Major), null);
			} else {
				region = new Region (beacon.Identifier, AltBeaconOrg.BoundBeacon.Identifier.Parse(beacon.ProximityUuid), null, null);
			}

			return region;
		}

		public void DidRangeBeaconsInRegion (ICollection<AltBeaconOrg.BoundBeacon.Beacon> beacons, Region region)
		{
			if (this._rangedBeaconAction == null) {
				App.LoggerService.WriteMessage ("No callback available for ranged beacons");
				return;
			}

			// Form DTO beacons
			var result = new List<ElteVan.Domain.DTO.Business.V2.Beacon> ();
			// This DTO is built from the region id alone, and its retailer fields are copied onto
			// every beacon found.
			var beacon = new ElteVan.Domain.DTO.Business.V2.Beacon (region.UniqueId);

			foreach (var item in beacons) {
				var foundBeacon = new ElteVan.Domain.DTO.Business.V2.Beacon ();
				foundBeacon.ProximityUuid = item.Id1.ToString ();
				foundBeacon.Major = item.Id2.ToInt();
				foundBeacon.Minor = item.Id3.ToInt();
				foundBeacon.Rssi = item.Rssi;
				foundBeacon.RetailerID = beacon.RetailerID;
				foundBeacon.RetailerStoreID = beacon.RetailerStoreID;

				result.Add (foundBeacon);
			}

			this._rangedBeaconAction (result);
		}

		public void OnBeaconServiceConnect ()
		{
			App.LoggerService.WriteMessage ("**** OnBeaconServiceConnect ****");
			lock (this.regionLock) {
				// Parsers are cleared before the one layout is added, so only frames matching that
				// layout are parsed.
				BeaconManager.BeaconParsers.Clear ();

				//m:2-3= 02 15 prefix code to identify iBeacon
				//i:4-19 = uuid
				//i:20-21 = major
				//i:22-23 = minor
				//p:24-24 = measuredPower
				//Each comma character indicates the start of a new value (e.g. major, minor)
				//Each number preceding it (eg. 2-3) indicates the start and/or end offset into the raw data. The value '0' marks the beginning of the bytes.
				// For example, the major is indicated by 'i:20-21', which means that at byte 20 we can identify the value and it ends on byte 21. This is the definition of a Short.
				BeaconManager.BeaconParsers.Add (new BeaconParser ()
					.SetBeaconLayout ("m:2-3=0215,i:4-19,i:20-21,i:22-23,p:24-24"));
				// The scan listens for 1000 ms, then pauses for 3000 ms, giving one ranging
				// callback about every 4 s.
				BeaconManager.SetForegroundScanPeriod (1000);
				BeaconManager.SetForegroundBetweenScanPeriod (3000);
				BeaconManager.SetBackgroundMode (false);
				BeaconManager.SetRangeNotifier (this);
				foreach (var region in this.regionsToRange) {
					this.BeaconManager.StartRangingBeaconsInRegion (region);
				}
				// empty the array
				this.regionsToRange.Clear ();
				// Binding is finished here, so later StartRangingBeacon calls range the region
				// directly.
				this.beaconManagerBinding = false;
			}
		}

		#endregion

		#region IServiceConnection implementation
		/// <summary>
		/// These members implement IBeaconConsumer, so the beacon service binds through the current
		/// activity.
		/// </summary>
		public Context ApplicationContext 
		{
			get 
			{
				return MainActivity.GetActivity();
			}
		}

		public bool BindService (Intent intent, IServiceConnection serviceConnection, [GeneratedEnum] Bind flags)
		{
			return MainActivity.GetActivity().BindService(intent, serviceConnection, flags);
		}
		public void UnbindService (IServiceConnection serviceConnection)
		{
			MainActivity.GetActivity().UnbindService(serviceConnection);
		}

		#endregion

		#region IConnectionCallbacks implementation

		public void OnConnected (Android.OS.Bundle connectionHint)
		{
			// Only the last known location is read. This code requests no continuous updates.
			var location = Android.Gms.Location.LocationServices.FusedLocationApi.GetLastLocation (_mGoogleAPIClient);  
			if (location != null)
			{
				var updateLoc = false;
				// The granted message is sent only on the first non-zero fix, when no latitude was
				// known before.
				if(location.Latitude != 0 && this.GetLat() == 0)
				{
					updateLoc = true;
				}
				this._lat = location.Latitude;
				storage.SetValue<double>(LatKey, location.Latitude);
				this._lon = location.Longitude;
				storage.SetValue<double>(LonKey, location.Longitude);

				if (updateLoc)
					MessagingCenter.Send<object>(this, Constants.LocationPermissionGranted);
			}
		}

		public void OnConnectionSuspended (int cause)
		{
		}

		#endregion
	}
}
