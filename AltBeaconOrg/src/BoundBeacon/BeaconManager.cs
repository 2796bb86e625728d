using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Android.Bluetooth;
using Android.Bluetooth.LE;
using Android.Content;
using Android.Content.PM;
using Android.Runtime;
using AltBeaconOrg.BoundBeacon.Startup;

namespace AltBeaconOrg.BoundBeacon {

	/// <summary>
	/// The application's beacon service. While consumers are bound or regions are monitored it
	/// scans with the Bluetooth LE scanner, reads each advertisement with its BeaconParsers and
	/// hands the beacon to ReportSighting. A sighting is ranged to the notifier for every ranged
	/// region it matches, and enters every monitored region it matches; a monitored region not
	/// seen for RegionExitPeriod milliseconds is left.
	/// </summary>
	[global::Android.Runtime.Register ("org/altbeacon/beacon/BeaconManager", DoNotGenerateAcw=true)]
	public partial class BeaconManager : global::Java.Lang.Object {

		class Monitored {
			public Region Region;
			public IBootstrapNotifier Notifier;
			public bool Inside;
			public DateTime LastSeen;
		}

		class Scan : ScanCallback {
			public override void OnScanResult (ScanCallbackType callbackType, ScanResult result)
			{
				var manager = instance;
				if (manager == null)
					return;
				List<BeaconParser> parsers;
				lock (manager.gate)
					parsers = manager.BeaconParsers.ToList ();
				foreach (var parser in parsers) {
					var beacon = parser.FromScanData (result.ScanRecord.GetBytes (), result.Rssi, result.Device);
					if (beacon != null) {
						ReportSighting (beacon);
						return;
					}
				}
			}
		}

		static BeaconManager instance;
		readonly object gate = new object ();
		readonly Context context;
		readonly List<IBeaconConsumer> consumers = new List<IBeaconConsumer> ();
		readonly List<Region> rangedRegions = new List<Region> ();
		readonly List<Monitored> monitoredRegions = new List<Monitored> ();
		readonly Scan scan = new Scan ();
		IRangeNotifier rangeNotifier;
		Timer cycle;

		BeaconManager (Context context)
		{
			this.context = context;
			BeaconParsers.Add (new BeaconParser ().SetBeaconLayout (BeaconParser.AltbeaconLayout));
		}

		/// <summary>How long a monitored region may go unseen before it is left (10 s).</summary>
		const long RegionExitPeriod = 10000;

		public static BeaconManager GetInstanceForApplication (Context context)
		{
			lock (typeof (BeaconManager))
				return instance ?? (instance = new BeaconManager (context?.ApplicationContext ?? context));
		}

		public IList<BeaconParser> BeaconParsers { get; } = new List<BeaconParser> ();

		/// <summary>The scan cycle here is a fixed second, so the periods and the mode change nothing.</summary>
		public void SetForegroundScanPeriod (long p) { }
		public void SetForegroundBetweenScanPeriod (long p) { }
		public void SetBackgroundScanPeriod (long p) { }
		public void SetBackgroundBetweenScanPeriod (long p) { }
		public void SetBackgroundMode (bool backgroundMode) { }
		public void SetRangeNotifier (IRangeNotifier notifier) { lock (gate) rangeNotifier = notifier; }

		/// <summary>A copy: callers may stop ranging while they walk it.</summary>
		public ICollection<Region> RangedRegions { get { lock (gate) return rangedRegions.ToList (); } }

		public ICollection<Region> MonitoredRegions { get { lock (gate) return monitoredRegions.Select (m => m.Region).ToList (); } }

		/// <summary>Answers whether Bluetooth is on; throws when the device has no Bluetooth LE.</summary>
		public bool CheckAvailability ()
		{
			if (!context.PackageManager.HasSystemFeature (PackageManager.FeatureBluetoothLe))
				throw new BleNotAvailableException ("Bluetooth LE not supported by this device");
			return BluetoothAdapter.DefaultAdapter.IsEnabled;
		}

		public bool IsBound (IBeaconConsumer consumer)
		{
			lock (gate)
				return consumers.Contains (consumer);
		}

		public void Bind (IBeaconConsumer consumer)
		{
			lock (gate) {
				if (consumers.Contains (consumer))
					return;
				consumers.Add (consumer);
			}
			UpdateScanning ();
			consumer.OnBeaconServiceConnect ();
		}

		public void Unbind (IBeaconConsumer consumer)
		{
			lock (gate)
				consumers.Remove (consumer);
			UpdateScanning ();
		}

		public void StartRangingBeaconsInRegion (Region region)
		{
			lock (gate) {
				rangedRegions.Remove (region);
				rangedRegions.Add (region);
			}
		}

		public void StopRangingBeaconsInRegion (Region region)
		{
			lock (gate)
				rangedRegions.Remove (region);
		}

		internal void StartMonitoring (Region region, IBootstrapNotifier notifier)
		{
			lock (gate) {
				monitoredRegions.RemoveAll (m => m.Region.Equals (region));
				monitoredRegions.Add (new Monitored { Region = region, Notifier = notifier });
			}
			UpdateScanning ();
		}

		internal void StopMonitoring (Region region)
		{
			lock (gate)
				monitoredRegions.RemoveAll (m => m.Region.Equals (region));
			UpdateScanning ();
		}

		/// <summary>A beacon is heard: ranges it and enters the monitored regions it belongs to.</summary>
		static void ReportSighting (Beacon beacon)
		{
			var manager = instance;
			if (manager == null)
				return;
			IRangeNotifier notifier;
			List<Region> ranged;
			List<Monitored> entered;
			lock (manager.gate) {
				notifier = manager.consumers.Count > 0 ? manager.rangeNotifier : null;
				ranged = manager.rangedRegions.Where (r => r.MatchesBeacon (beacon)).ToList ();
				var seen = manager.monitoredRegions.Where (m => m.Region.MatchesBeacon (beacon)).ToList ();
				seen.ForEach (m => m.LastSeen = DateTime.UtcNow);
				entered = seen.Where (m => !m.Inside).ToList ();
				entered.ForEach (m => m.Inside = true);
			}
			if (notifier != null)
				foreach (var region in ranged)
					notifier.DidRangeBeaconsInRegion (new List<Beacon> { beacon }, region);
			foreach (var m in entered) {
				m.Notifier.DidEnterRegion (m.Region);
				m.Notifier.DidDetermineStateForRegion (1, m.Region);
			}
		}

		void UpdateScanning ()
		{
			bool work;
			lock (gate) {
				work = consumers.Count > 0 || monitoredRegions.Count > 0;
				if (work && cycle == null)
					cycle = new Timer (_ => Tick (), null, 1000, 1000);
				else if (!work && cycle != null) {
					cycle.Dispose ();
					cycle = null;
				}
			}
			Tick ();
		}

		/// <summary>Each scan cycle: keeps the LE scan running while there is work and Bluetooth is on, and leaves the regions gone quiet.</summary>
		void Tick ()
		{
			List<Monitored> left;
			lock (gate) {
				bool work = consumers.Count > 0 || monitoredRegions.Count > 0;
				var scanner = BluetoothAdapter.DefaultAdapter.BluetoothLeScanner;
				if (work && scanner != null)
					scanner.StartScan (scan);
				else if (!work && scanner != null)
					scanner.StopScan (scan);
				left = monitoredRegions.Where (m => m.Inside && (DateTime.UtcNow - m.LastSeen).TotalMilliseconds >= RegionExitPeriod).ToList ();
				left.ForEach (m => m.Inside = false);
			}
			foreach (var m in left) {
				m.Notifier.DidExitRegion (m.Region);
				m.Notifier.DidDetermineStateForRegion (0, m.Region);
			}
		}
	}
}
