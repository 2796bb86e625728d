/*
 * Starts monitoring a fixed list of regions through the application's shared BeaconManager, and
 * stops them again on Disable. BeaconManager calls the notifier's enter, exit and state methods.
 */
using System.Collections.Generic;
using Android.Runtime;

namespace AltBeaconOrg.BoundBeacon.Startup {

	[Register ("org/altbeacon/beacon/startup/BootstrapNotifier", "", "")]
	public partial interface IBootstrapNotifier : IJavaObject {
		global::Android.Content.Context ApplicationContext { get; }
		/// <summary>
		/// BeaconManager passes 1 when a region is entered and 0 when it is left.
		/// </summary>
		void DidDetermineStateForRegion (int state, Region region);
		void DidEnterRegion (Region region);
		void DidExitRegion (Region region);
	}

	/// <summary>
	/// Monitors the regions for the application from its construction until Disable, telling
	/// the notifier when a region is entered or left.
	/// </summary>
	[global::Android.Runtime.Register ("org/altbeacon/beacon/startup/RegionBootstrap", DoNotGenerateAcw=true)]
	public partial class RegionBootstrap : global::Java.Lang.Object {
		readonly BeaconManager beaconManager;
		readonly List<Region> regions;

		public RegionBootstrap (IBootstrapNotifier application, IList<Region> regions)
		{
			// The list is copied, so later changes to the caller's list do not change what Disable
			// stops.
			this.regions = new List<Region> (regions);
			// Using the application context means every bootstrap gets the same single manager.
			beaconManager = BeaconManager.GetInstanceForApplication (application.ApplicationContext);
			foreach (var region in this.regions)
				beaconManager.StartMonitoring (region, application);
		}

		public void Disable ()
		{
			// StopMonitoring matches by UniqueId, so a region with the same UniqueId monitored by
			// another bootstrap stops as well.
			foreach (var region in regions)
				beaconManager.StopMonitoring (region);
		}
	}
}
