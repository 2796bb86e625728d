/*
 * Runs on location intents from the fused location provider, keeps the last coordinates in static
 * fields and uses them to keep AltBeacon region monitoring matched to the beacons that
 * BeaconHelper reports as nearest. When Bluetooth is off and the app is not in the foreground, it
 * posts a rate-limited notification asking the user to turn it on, and stops monitoring. Otherwise
 * it waits for the nearest-beacon update, then rebuilds one region per registered beacon under a
 * lock if that set changed. RegionBootstrap then calls back through IBootstrapNotifier, and exits
 * and inside-state results are matched to registered beacons and passed on with the stored
 * coordinates. A broadcast receiver opens the system Bluetooth-enable dialog, and
 * UserBeaconPreference reads the persisted denial and unsupported flags that gate the whole flow.
 */
using System;
using System.Linq;
using Android.App;
using Android.Gms.Location;
using Android.OS;
using System.Collections.Generic;
using Android.Util;
using System.Text;
using AltBeaconOrg.BoundBeacon;
using Android.Locations;
using Android.Runtime;
using Android.Bluetooth;
using ElteVan.Domain.DTO.Business.V2;
using Android.Content;
using ElteVan.Domain;
using Autofac;
using ElteVan.GUI.Services.Contracts;
using ElteVan.GUI.Helpers;
using AltBeaconOrg.BoundBeacon.Startup;
using ElteVan.Droid.Services;
using ElteVan.GUI.Models;
using ElteVan.GUI.Contracts;
using Beacon = ElteVan.Domain.DTO.Business.V2.Beacon;

namespace ElteVan.Droid
{
	using BeaconManager = AltBeaconOrg.BoundBeacon.BeaconManager;
	using Location = Android.Locations.Location;

    [Service]
	#pragma warning disable 612
	public class BackgroundBeaconService : IntentService, IBootstrapNotifier
	#pragma warning restore 612
    {
		/// <summary>
		/// State values equal to this constant are handled as an entry in
		/// DidDetermineStateForRegion.
		/// </summary>
		private const int RegionStateInside = 1;

		#pragma warning disable 612
		public BackgroundBeaconService() 
			#pragma warning restore 612
        {
			// A service can be started without MainActivity having run, so the container is built
			// here if missing; every Resolve below depends on it.
			if (App.Container == null) { MainActivity.InitializeDependencies (); }
        }

		/// <summary>
		/// Serialises region rebuilds inside the nearest-beacon callback, which touch the shared
		/// static region state.
		/// </summary>
		static object _monitoredRegionsLock = new object();

		/// <summary>
		/// Non-null only while monitoring is active; StopListening disables it and sets it back to
		/// null.
		/// </summary>
		public static RegionBootstrap BackgroundRegion { get; set; }
		
		protected static Dictionary<string, Region> _monitoredRegions ;

		/// <summary>
		/// Created on first access and keyed by beacon Identifier; used to spot registered beacons
		/// that have no monitored region yet.
		/// </summary>
		protected static Dictionary<string, Region> MonitoredRegions 
		{
			get
			{
				if (_monitoredRegions == null) 
				{ 
					_monitoredRegions = new Dictionary<string, Region> (); 
				}

				return _monitoredRegions;
			}
		}
				
		/// <summary>
		/// Static so that region callbacks, which arrive without a location, can pass on the last
		/// coordinates; they stay 0 until the first location arrives.
		/// </summary>
		public static double Latitude { get; set; }
		public static double Longitude { get; set; }
		
		/// <summary>
		/// Can be called when nothing is monitored; passing true also empties the helper's
		/// registered beacons.
		/// </summary>
		public static void StopListening(bool clearRegisteredBeacons = false)
		{
			if (BackgroundRegion != null)
			{
				BackgroundRegion.Disable ();
				BackgroundRegion = null;
			}

			MonitoredRegions.Clear();

			if (clearRegisteredBeacons) 
			{
				BeaconHelper.SharedHelper.ClearRegisteredBeacons ();
			}
		}
			
		/// <summary>
		/// Returns Active when BLE is on, NotActive when CheckAvailability reports false, and
		/// NotAvailable when the device throws BleNotAvailableException.
		/// </summary>
		private DeviceSupport DeviceSupportsBeacons (BeaconManager manager)
		{
			try {
				if (!manager.CheckAvailability ()) {
					Log.Debug ("Debug", "*** BLE NOT AVAILABLE ***");
					return DeviceSupport.NotActive;
				} else {
					Log.Debug ("Debug", "*** BLE AVAILABLE ***");
					return DeviceSupport.Active;
				}
			} catch (BleNotAvailableException exception) {
				Log.Debug ("BleNotAvailableException", exception.Message);
				return DeviceSupport.NotAvailable;
			}
		}
        protected override void OnHandleIntent(Android.Content.Intent intent)
        {
			Bundle bundle = intent.Extras;
			if (bundle != null) {
    			foreach (String key in bundle.KeySet().ToArray()) {
					App.LoggerService.WriteMessage("KEY: " + key);
				}
			}

            // Intents without a location result end here after their keys are logged.
            if (!LocationResult.HasResult(intent)) return;

            LocationResult result = LocationResult.ExtractResult(intent);
            Location location = result.LastLocation;

            // LastLocation can be null, and nothing runs without coordinates.
            if (location == null) { return; }

			App.LoggerService.WriteMessage("RECEIVED NEW LOCATION");

            Latitude = location.Latitude;
            Longitude = location.Longitude;

			ILocalNotification localNotification = App.Container.Resolve<ILocalNotification> ();
			IPersistService persistService = App.Container.Resolve<IPersistService> ();
			ICrossAppStorage crossAppStorage = App.Container.Resolve<ICrossAppStorage> ();

			// Any resolved service that needs a Context gets this service if it has none yet.
			ConfirmContextExists (localNotification);
			ConfirmContextExists (persistService);
			ConfirmContextExists (crossAppStorage);

			// If Bluetooth is off but the app is in the foreground, this branch is skipped and the
			// later availability check returns NotActive, which sends the in-app broadcast
			// instead.
			if (!BluetoothAdapter.DefaultAdapter.IsEnabled) {
				if (MainActivity.GetActivity() == null || !MainActivity.IsAppActive) {
					bool setFailed = false;
					persistService = App.Container.Resolve<IPersistService>();
					
					DateTime? lastTimeProcessed = persistService.GetValue<DateTime?>(Constants.BluetoothRequestDateTime, out setFailed);
					if (lastTimeProcessed.HasValue)
					{
						// For example, if the interval were 30 minutes and the last request was 20
						// minutes ago, the method returns without notifying.
						if (DateTime.UtcNow.Subtract(lastTimeProcessed.Value).TotalMilliseconds < Constants.TimeBetweenBluetoothRequests.TotalMilliseconds)
						{
							// IF THE TIME PERIOD SINCE THE PREVIOUS REQUEST HAS NOT ELAPSED,
							// EXIT METHOD AND DO NOT RE-BROADCAST

							App.LoggerService.WriteMessage("*** APP SKIPPING BLUETOOTH REQUEST, TIME PERIOD HASN'T ELAPSED ***");
							return;
						}
					}
				

					// The timestamp is stored before the notification is posted, so the next
					// interval counts from this attempt.
					persistService.SetValue<DateTime?>(Constants.BluetoothRequestDateTime, DateTime.UtcNow);

					App.LoggerService.WriteMessage("*** POSTING BLUETOOTH REQUEST ***");

					ILocalNotification localNotify = App.Container.Resolve<ILocalNotification> ();

					string requestTitle = AppStrings.GetLocalizedString("BluetoothRequestTitle");
					string requestMessage = AppStrings.GetLocalizedString ("BluetoothRequestBody");

					// REQUEST USER TURN ON BLUETOOTH
					localNotify.PresentNotification(requestTitle,requestMessage, new PushMessage() { Message = AppStrings.GetLocalizedString ("BluetoothRequestBody") });
					
					// STOP LISTENING
					StopListening(true);

					return;
				} 
			}
			
			// Becomes false once a previous run has stored the not-supported flag.
			if (!UserBeaconPreference.BeaconsSupported)
			{
				// THIS PHONE DOESN'T SUPPORT BLUETOOTH BEACONS
				return;
			}
			
			// True only within TimeBetweenBeaconRequests of a stored denial.
			if (UserBeaconPreference.DeniedRequest) 
			{
				// USER DENIED ACCESS TO BLUETOOTH BEACONS
				return;
			}
			
			// The success callback receives a diff with New and Deleted lists; the error callback
			// discards the exception, so a failed update changes no monitoring.
			BeaconHelper.SharedHelper.UpdateNearestBeacons(Latitude,Longitude,
			diff => {
				lock (_monitoredRegionsLock) 
					{
						Dictionary<string, Region> regions = MonitoredRegions;

						// With no registered beacons, monitoring stops and nothing is rebuilt.
						if (BeaconHelper.SharedHelper.GetRegisteredBeacons().Count == 0)
						{
							StopListening();
							return;
						}

						// An empty diff can still require a rebuild: after StopListening empties
						// MonitoredRegions, each registered beacon is missing from the map.
						bool regionContentsChanged = diff.New.Count > 0 || diff.Deleted.Count > 0;

						if (!regionContentsChanged)
						{
							foreach(KeyValuePair<string,Beacon> keyValue in  BeaconHelper.SharedHelper.GetRegisteredBeacons())
							{
								Beacon beacon = keyValue.Value;

								// IF THE REGIONS CONTENTS REMAIN THE SAME, LOOP THROW OUR BEACONS AND CHECK 
								// TO SEE IF THIS BEACONS HASN'T BEEN REGISTERED
								if (!regions.ContainsKey(beacon.Identifier))
								{
									// WE CAN COME OUT OF THE LOOP BECAUSE WE KNOW REGION NEEDS TO BE REBUILT
									regionContentsChanged = true;
									break;
								}
							}	
						}

						if (regionContentsChanged)
						{
							// Clearing MonitoredRegions first keeps the Add calls below from
							// hitting keys left over from the previous set.
							StopListening();

							BeaconManager beaconManager = BeaconManager.GetInstanceForApplication(this);

							DeviceSupport supported = DeviceSupportsBeacons(beaconManager);
										
							if (supported == DeviceSupport.Active)
							{
								BeaconParser parser = new BeaconParser ()
									.SetBeaconLayout ("m:2-3=0215,i:4-19,i:20-21,i:22-23,p:24-24");
								beaconManager.BeaconParsers.Clear();
								beaconManager.BeaconParsers.Add(parser);

								// Both values are in milliseconds: each background cycle scans for
								// one second, then waits ten.
								beaconManager.SetBackgroundBetweenScanPeriod (10000);
								beaconManager.SetBackgroundScanPeriod (1000);

								// THIS IS IMPORTANT TO SET TO TRUE
								beaconManager.SetBackgroundMode (true);

								List<Region> regionsToListenTo = new List<Region>();

								foreach(KeyValuePair<string,Beacon> keyValue in  BeaconHelper.SharedHelper.GetRegisteredBeacons())
								{
									Beacon beacon = keyValue.Value;

									// Each region carries the beacon Identifier and its UUID,
									// major and minor, which HandleBoundaryCross matches back to
									// registered beacons.
									var region = new Region (beacon.Identifier,
										Identifier.Parse (beacon.ProximityUuid),
										Identifier.FromInt (beacon.Major),
										Identifier.FromInt (beacon.Minor));
									regionsToListenTo.Add (region);

									MonitoredRegions.Add (beacon.Identifier, region);
								}
							
								// Creating the bootstrap starts monitoring and routes region
								// callbacks to this instance.
								BackgroundRegion = new RegionBootstrap(this, regionsToListenTo);
							}
							else if (supported == DeviceSupport.NotActive)
							{
								// THIS PHONE SUPPORTS BLUETOOTH BEACONS BUT IT IS 
								// CURRENTLY TURNED OFF, RE-BROADCAST CUSTOM NOTIFICATION TO 
								// ALERT THEM WE NEED IT TO BE TURNED BACK ON
								if (MainActivity.GetActivity() != null)
								{
									StopListening(true);
									Intent d = new Intent("com.eltevan.beacon.REQUEST_BLUETOOTH");
									MainActivity.GetActivity().SendBroadcast(d);
								}
							}
							else if (supported == DeviceSupport.NotAvailable)
							{
								// Persisting the flag makes BeaconsSupported false, so later
								// location intents return before reaching this point.
								persistService.SetValue<bool?>(Constants.BluetoothNotSupported,true);
							}
						}
					}
			},
			exception => {
				return;
			});
        }

		/// <summary>
		/// Objects that do not implement IRequiresContext, or that already have a Context, are left
		/// unchanged.
		/// </summary>
		private void ConfirmContextExists(object anObjectThatMayRequireContext)
		{
			if (anObjectThatMayRequireContext is IRequiresContext)
			{
				IRequiresContext requiresContext = (IRequiresContext)anObjectThatMayRequireContext;
				if (requiresContext.Context == null)
				{
					requiresContext.Context = this;
				}
			}
		}
			/// <summary>
			/// DidEnterRegion is empty, so entries are reported only through an inside-state
			/// determination, with isExit false.
			/// </summary>
			public void DidDetermineStateForRegion(int state, Region region)
			{
				if (state == RegionStateInside)
				{
					HandleBoundaryCross(region,false);
				}
			}

			public void DidEnterRegion(Region region)
			{ }

			public void DidExitRegion(Region region)
			{
				HandleBoundaryCross(region,true);
			}

		/// <summary>
		/// Needs a stored ProgramID; when it is null the crossing is logged and dropped. The UUID
		/// comparison ignores case, and every registered beacon with the same UUID, major and minor
		/// is processed.
		/// </summary>
		private void HandleBoundaryCross(Region region, bool isExit)
		{
			
			ILocalNotification localNotification = App.Container.Resolve<ILocalNotification> ();
			IPersistService persistService = App.Container.Resolve<IPersistService> ();
			ICrossAppStorage crossAppStorage = App.Container.Resolve<ICrossAppStorage> ();
			
			ConfirmContextExists (localNotification);
			ConfirmContextExists (persistService);
			ConfirmContextExists (crossAppStorage);

			bool setFailed;
			string businessName = AppStrings.GetString(Constants.AppName);
		
			
			string programID = persistService.GetValue<string>(Constants.ProgramID, out setFailed);

			if (programID == null)
			{
				App.LoggerService.WriteMessage("NOT ENOUGH INFO TO CHECKIN: ProgramID: "+ programID + " businessName: "+ businessName );
				return;
			}

			foreach(KeyValuePair<string,Beacon> keyValue in BeaconHelper.SharedHelper.GetRegisteredBeacons())
			{
				Beacon compareBeacon = keyValue.Value;

                if (string.Equals(compareBeacon.ProximityUuid, region.Id1.ToString(), StringComparison.OrdinalIgnoreCase)
					&& 	compareBeacon.Major == region.Id2.ToInt () 
					&& 	compareBeacon.Minor == region.Id3.ToInt ()) 
				{
					BeaconHelper.SharedHelper.ProcessCrossedBeaconRegion(compareBeacon,isExit, Latitude, Longitude);
				}
			}
		}
	}

	#pragma warning disable 612
	[BroadcastReceiver(Enabled=false)]
	[IntentFilter(new[] { "com.eltevan.beacon.REQUEST_BLUETOOTH" })]
    public class BluetoothEnableReceiver : BroadcastReceiver
	#pragma warning restore 612
    {
		// Static, so it applies across receiver instances; it is set only for the length of
		// OnReceive.
		static bool RequestingBluetooth = false;

		public override void OnReceive(Context context, Intent intent)
		{
			if (RequestingBluetooth) { return; }
			RequestingBluetooth = true;

			if (App.Container != null) {
				Intent enableBt = new Intent(Android.Bluetooth.BluetoothAdapter.ActionRequestEnable);
				// Starting an activity from a receiver's context needs NewTask, since the context
				// is not an activity.
				enableBt.AddFlags(ActivityFlags.NewTask);

				context.StartActivity(enableBt);
			}

			RequestingBluetooth = false;
		}
    }
	/// <summary>
	/// Both properties return the permissive answer, not denied and supported, when the container
	/// does not exist.
	/// </summary>
	public static class UserBeaconPreference
	{
		public static bool DeniedRequest
		{
			get
			{
				if (App.Container != null)
				{
					IPersistService service = App.Container.Resolve<IPersistService>();

					bool setFailed = false;
					DateTime? lastTimeDenied = service.GetValue<DateTime?>(Constants.UserDeniedBeacons,out setFailed);

					if (!lastTimeDenied.HasValue) 
					{ 
						return false;
					} 
					else 
					{
						// For example, with a 24-hour interval, a denial 25 hours ago is cleared
						// and gives false, while one 2 hours ago gives true.
						double secondsElapsed = DateTime.UtcNow.Subtract (lastTimeDenied.Value).TotalSeconds;

						if (secondsElapsed > Constants.TimeBetweenBeaconRequests.TotalSeconds)
						{
							service.SetValue<DateTime?> (Constants.UserDeniedBeacons, null);
							return false;
						}  
						else 
						{
							return true;
						}
					}
				} 
				else 
				{
					return false;
				}
			}
		}


		public static bool BeaconsSupported 
		{
			get 
			{
				if (App.Container == null) { return true; }
				else 
				{
					IPersistService service = App.Container.Resolve<IPersistService>();

					bool setFailed = false;
					bool? isUnSupported = service.GetValue<bool?>(Constants.BluetoothNotSupported,out setFailed);

					// Only a stored true marks beacons as unsupported; null or false both count as
					// supported.
					if (isUnSupported.HasValue) 
					{ 
						if (isUnSupported.Value)
						{
							return false; 
						}
					} 

					return true;

				}
			}
		}
	}
}
