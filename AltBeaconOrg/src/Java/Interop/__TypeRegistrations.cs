/*
 * Tells the Android runtime's TypeManager how to turn Java class names under the org/altbeacon
 * packages into managed type names. RegisterPackages hands TypeManager one Java package prefix per
 * package, each paired with a lookup method. Each lookup method fills its package's table the
 * first time it runs and then resolves a name through the shared Lookup helper. Each table entry
 * has the form "javaName:managedName", and nested Java classes use "$" in the Java half.
 * RegisterPackages must run before TypeManager can use any of these tables.
 */
using System;
using Android.Runtime;

namespace Java.Interop {
	/// <summary>
	/// Holds only static state and static methods, so the public constructor does nothing.
	/// </summary>
	internal class __TypeRegistrations {

		/// <summary>
		/// Each field is one package's mapping table; it stays null until that package's lookup
		/// method first runs, and later calls reuse the same array.
		/// </summary>
		static string[] package_org_altbeacon_beacon_mappings;
		static string[] package_org_altbeacon_beacon_client_mappings;
		static string[] package_org_altbeacon_beacon_distance_mappings;
		static string[] package_org_altbeacon_beacon_logging_mappings;
		static string[] package_org_altbeacon_beacon_powersave_mappings;
		static string[] package_org_altbeacon_beacon_service_mappings;
		static string[] package_org_altbeacon_beacon_service_scanner_mappings;
		static string[] package_org_altbeacon_beacon_simulator_mappings;
		static string[] package_org_altbeacon_beacon_startup_mappings;
		static string[] package_org_altbeacon_bluetooth_mappings;

		static Converter<string, Type> beaconConverter;
		static Converter<string, Type> clientConverter;
		static Converter<string, Type> distanceConverter;
		static Converter<string, Type> loggingConverter;
		static Converter<string, Type> powersaveConverter;
		static Converter<string, Type> serviceConverter;
		static Converter<string, Type> scannerConverter;
		static Converter<string, Type> simulatorConverter;
		static Converter<string, Type> startupConverter;
		static Converter<string, Type> bluetoothConverter;

		public __TypeRegistrations ()
		{
		}

		/// <summary>
		/// Registers all ten packages in one call, so the lookup methods below are reached only
		/// through TypeManager and are never called directly here.
		/// </summary>
		public static void RegisterPackages ()
		{
			// The two arrays are parallel: the prefix at index i goes with the converter at index
			// i. For example, "org/altbeacon/beacon/service/scanner" at index 6 pairs with
			// lookup_org_altbeacon_beacon_service_scanner_package. A new package needs an entry at
			// the same position in both arrays, or names would go to the wrong table.
			TypeManager.RegisterPackages (
					new string[]{"org/altbeacon/beacon", "org/altbeacon/beacon/client", "org/altbeacon/beacon/distance", "org/altbeacon/beacon/logging", "org/altbeacon/beacon/powersave", "org/altbeacon/beacon/service", "org/altbeacon/beacon/service/scanner", "org/altbeacon/beacon/simulator", "org/altbeacon/beacon/startup", "org/altbeacon/bluetooth"},
					new Converter <string, Type>[]{lookup_org_altbeacon_beacon_package, lookup_org_altbeacon_beacon_client_package, lookup_org_altbeacon_beacon_distance_package, lookup_org_altbeacon_beacon_logging_package, lookup_org_altbeacon_beacon_powersave_package, lookup_org_altbeacon_beacon_service_package, lookup_org_altbeacon_beacon_service_scanner_package, lookup_org_altbeacon_beacon_simulator_package, lookup_org_altbeacon_beacon_startup_package, lookup_org_altbeacon_bluetooth_package}
			);
		}

		/// <summary>
		/// Shared by every per-package lookup method; it turns a Java name into a Type in two
		/// steps, table match first and then type resolution.
		/// </summary>
		static Type Lookup (string[] mappings, string javaType)
		{
			// Searches the given table for javaType and yields the managed-name half of the
			// matching entry, or null when the table has no match.
			string t = TypeManager.LookupTypeMapping (mappings, javaType);
			// A Java class missing from the table returns null at once instead of passing null on
			// to Type.GetType.
			if (t == null) {
				return null;
			}
			// Type.GetType with only a name returns null rather than throwing when it cannot find
			// the type, so a name that matches the table can still end as a null result.
			return Type.GetType(t);
		}

		/// <summary>
		/// Covers the root beacon package, including nested classes such as AltBeacon$Builder,
		/// which maps to the managed name AltBeaconOrg.BoundBeacon.AltBeacon/Builder.
		/// </summary>
		static Type lookup_org_altbeacon_beacon_package (string klass)
		{
			// Builds the table only on the first call; every later call skips straight to Lookup
			// with the stored array.
			if (package_org_altbeacon_beacon_mappings == null) {
				// Entries appear in ascending order of their Java name; keep each new entry in
				// that order and in the "javaName:managedName" form.
				package_org_altbeacon_beacon_mappings = new string[]{
					"org/altbeacon/beacon/AltBeacon:AltBeaconOrg.BoundBeacon.AltBeacon",
					"org/altbeacon/beacon/AltBeacon$Builder:AltBeaconOrg.BoundBeacon.AltBeacon/Builder",
					"org/altbeacon/beacon/AltBeaconParser:AltBeaconOrg.BoundBeacon.AltBeaconParser",
					"org/altbeacon/beacon/Beacon:AltBeaconOrg.BoundBeacon.Beacon",
					"org/altbeacon/beacon/Beacon$Builder:AltBeaconOrg.BoundBeacon.Beacon/Builder",
					"org/altbeacon/beacon/BeaconIntentProcessor:AltBeaconOrg.BoundBeacon.BeaconIntentProcessor",
					"org/altbeacon/beacon/BeaconManager:AltBeaconOrg.BoundBeacon.BeaconManager",
					"org/altbeacon/beacon/BeaconManager$ConsumerInfo:AltBeaconOrg.BoundBeacon.BeaconManager/ConsumerInfo",
					"org/altbeacon/beacon/BeaconManager$ServiceNotDeclaredException:AltBeaconOrg.BoundBeacon.BeaconManager/ServiceNotDeclaredException",
					"org/altbeacon/beacon/BeaconParser:AltBeaconOrg.BoundBeacon.BeaconParser",
					"org/altbeacon/beacon/BeaconParser$BeaconLayoutException:AltBeaconOrg.BoundBeacon.BeaconParser/BeaconLayoutException",
					"org/altbeacon/beacon/BeaconTransmitter:AltBeaconOrg.BoundBeacon.BeaconTransmitter",
					"org/altbeacon/beacon/BleNotAvailableException:AltBeaconOrg.BoundBeacon.BleNotAvailableException",
					"org/altbeacon/beacon/BuildConfig:AltBeaconOrg.BoundBeacon.BuildConfig",
					"org/altbeacon/beacon/Identifier:AltBeaconOrg.BoundBeacon.Identifier",
					"org/altbeacon/beacon/Region:AltBeaconOrg.BoundBeacon.Region",
				};
			}
			// klass is the full slash-separated Java name, for example
			// "org/altbeacon/beacon/Region", and it is matched against the Java half of each
			// entry.
			return Lookup (package_org_altbeacon_beacon_mappings, klass);
		}

		/// <summary>
		/// Same lazy-table pattern as the root package; only DataProviderException and
		/// NullBeaconDataFactory resolve, and every other name yields null.
		/// </summary>
		static Type lookup_org_altbeacon_beacon_client_package (string klass)
		{
			if (package_org_altbeacon_beacon_client_mappings == null) {
				package_org_altbeacon_beacon_client_mappings = new string[]{
					"org/altbeacon/beacon/client/DataProviderException:AltBeaconOrg.BoundBeacon.Client.DataProviderException",
					"org/altbeacon/beacon/client/NullBeaconDataFactory:AltBeaconOrg.BoundBeacon.Client.NullBeaconDataFactory",
				};
			}
			return Lookup (package_org_altbeacon_beacon_client_mappings, klass);
		}

		/// <summary>
		/// Maps the five distance classes into the AltBeaconOrg.BoundBeacon.Distance namespace.
		/// </summary>
		static Type lookup_org_altbeacon_beacon_distance_package (string klass)
		{
			if (package_org_altbeacon_beacon_distance_mappings == null) {
				package_org_altbeacon_beacon_distance_mappings = new string[]{
					"org/altbeacon/beacon/distance/AndroidModel:AltBeaconOrg.BoundBeacon.Distance.AndroidModel",
					"org/altbeacon/beacon/distance/CurveFittedDistanceCalculator:AltBeaconOrg.BoundBeacon.Distance.CurveFittedDistanceCalculator",
					"org/altbeacon/beacon/distance/DistanceConfigFetcher:AltBeaconOrg.BoundBeacon.Distance.DistanceConfigFetcher",
					"org/altbeacon/beacon/distance/ModelSpecificDistanceCalculator:AltBeaconOrg.BoundBeacon.Distance.ModelSpecificDistanceCalculator",
					"org/altbeacon/beacon/distance/ModelSpecificDistanceUpdater:AltBeaconOrg.BoundBeacon.Distance.ModelSpecificDistanceUpdater",
				};
			}
			return Lookup (package_org_altbeacon_beacon_distance_mappings, klass);
		}

		/// <summary>
		/// Maps the two logging classes; any other name under the logging prefix yields null.
		/// </summary>
		static Type lookup_org_altbeacon_beacon_logging_package (string klass)
		{
			if (package_org_altbeacon_beacon_logging_mappings == null) {
				package_org_altbeacon_beacon_logging_mappings = new string[]{
					"org/altbeacon/beacon/logging/Loggers:AltBeaconOrg.BoundBeacon.Logging.Loggers",
					"org/altbeacon/beacon/logging/LogManager:AltBeaconOrg.BoundBeacon.Logging.LogManager",
				};
			}
			return Lookup (package_org_altbeacon_beacon_logging_mappings, klass);
		}

		/// <summary>
		/// Has a single entry, so BackgroundPowerSaver is the only class in this package that can
		/// resolve.
		/// </summary>
		static Type lookup_org_altbeacon_beacon_powersave_package (string klass)
		{
			if (package_org_altbeacon_beacon_powersave_mappings == null) {
				package_org_altbeacon_beacon_powersave_mappings = new string[]{
					"org/altbeacon/beacon/powersave/BackgroundPowerSaver:AltBeaconOrg.BoundBeacon.Powersave.BackgroundPowerSaver",
				};
			}
			return Lookup (package_org_altbeacon_beacon_powersave_mappings, klass);
		}

		/// <summary>
		/// The largest table. It includes nested classes of BeaconService, RunningAverageRssiFilter
		/// and Stats, each written with "$" on the Java side and "/" on the managed side.
		/// </summary>
		static Type lookup_org_altbeacon_beacon_service_package (string klass)
		{
			if (package_org_altbeacon_beacon_service_mappings == null) {
				package_org_altbeacon_beacon_service_mappings = new string[]{
					"org/altbeacon/beacon/service/ArmaRssiFilter:AltBeaconOrg.BoundBeacon.Service.ArmaRssiFilter",
					"org/altbeacon/beacon/service/BeaconService:AltBeaconOrg.BoundBeacon.Service.BeaconService",
					"org/altbeacon/beacon/service/BeaconService$BeaconBinder:AltBeaconOrg.BoundBeacon.Service.BeaconService/BeaconBinder",
					"org/altbeacon/beacon/service/BeaconService$IncomingHandler:AltBeaconOrg.BoundBeacon.Service.BeaconService/IncomingHandler",
					"org/altbeacon/beacon/service/BeaconService$ScanData:AltBeaconOrg.BoundBeacon.Service.BeaconService/ScanData",
					"org/altbeacon/beacon/service/BeaconService$ScanProcessor:AltBeaconOrg.BoundBeacon.Service.BeaconService/ScanProcessor",
					"org/altbeacon/beacon/service/Callback:AltBeaconOrg.BoundBeacon.Service.Callback",
					"org/altbeacon/beacon/service/DetectionTracker:AltBeaconOrg.BoundBeacon.Service.DetectionTracker",
					"org/altbeacon/beacon/service/GattBeaconTracker:AltBeaconOrg.BoundBeacon.Service.GattBeaconTracker",
					"org/altbeacon/beacon/service/MonitoringData:AltBeaconOrg.BoundBeacon.Service.MonitoringData",
					"org/altbeacon/beacon/service/MonitorState:AltBeaconOrg.BoundBeacon.Service.MonitorState",
					"org/altbeacon/beacon/service/RangedBeacon:AltBeaconOrg.BoundBeacon.Service.RangedBeacon",
					"org/altbeacon/beacon/service/RangeState:AltBeaconOrg.BoundBeacon.Service.RangeState",
					"org/altbeacon/beacon/service/RangingData:AltBeaconOrg.BoundBeacon.Service.RangingData",
					"org/altbeacon/beacon/service/RunningAverageRssiFilter:AltBeaconOrg.BoundBeacon.Service.RunningAverageRssiFilter",
					"org/altbeacon/beacon/service/RunningAverageRssiFilter$Measurement:AltBeaconOrg.BoundBeacon.Service.RunningAverageRssiFilter/Measurement",
					"org/altbeacon/beacon/service/StartRMData:AltBeaconOrg.BoundBeacon.Service.StartRMData",
					"org/altbeacon/beacon/service/Stats:AltBeaconOrg.BoundBeacon.Service.Stats",
					"org/altbeacon/beacon/service/Stats$Sample:AltBeaconOrg.BoundBeacon.Service.Stats/Sample",
				};
			}
			return Lookup (package_org_altbeacon_beacon_service_mappings, klass);
		}

		/// <summary>
		/// Has its own table and its own registered prefix, separate from the service package,
		/// although its Java names begin with the service prefix.
		/// </summary>
		static Type lookup_org_altbeacon_beacon_service_scanner_package (string klass)
		{
			if (package_org_altbeacon_beacon_service_scanner_mappings == null) {
				package_org_altbeacon_beacon_service_scanner_mappings = new string[]{
					"org/altbeacon/beacon/service/scanner/CycledLeScanner:AltBeaconOrg.BoundBeacon.Service.Scanner.CycledLeScanner",
					"org/altbeacon/beacon/service/scanner/CycledLeScannerForJellyBeanMr2:AltBeaconOrg.BoundBeacon.Service.Scanner.CycledLeScannerForJellyBeanMr2",
					"org/altbeacon/beacon/service/scanner/CycledLeScannerForLollipop:AltBeaconOrg.BoundBeacon.Service.Scanner.CycledLeScannerForLollipop",
					"org/altbeacon/beacon/service/scanner/ScanFilterUtils:AltBeaconOrg.BoundBeacon.Service.Scanner.ScanFilterUtils",
					"org/altbeacon/beacon/service/scanner/ScanFilterUtils$ScanFilterData:AltBeaconOrg.BoundBeacon.Service.Scanner.ScanFilterUtils/ScanFilterData",
				};
			}
			return Lookup (package_org_altbeacon_beacon_service_scanner_mappings, klass);
		}

		/// <summary>
		/// Has a single entry, StaticBeaconSimulator; the table is still built lazily like the
		/// others.
		/// </summary>
		static Type lookup_org_altbeacon_beacon_simulator_package (string klass)
		{
			if (package_org_altbeacon_beacon_simulator_mappings == null) {
				package_org_altbeacon_beacon_simulator_mappings = new string[]{
					"org/altbeacon/beacon/simulator/StaticBeaconSimulator:AltBeaconOrg.BoundBeacon.Simulator.StaticBeaconSimulator",
				};
			}
			return Lookup (package_org_altbeacon_beacon_simulator_mappings, klass);
		}

		/// <summary>
		/// Maps RegionBootstrap, its nested InternalBeaconConsumer, and StartupBroadcastReceiver.
		/// </summary>
		static Type lookup_org_altbeacon_beacon_startup_package (string klass)
		{
			if (package_org_altbeacon_beacon_startup_mappings == null) {
				package_org_altbeacon_beacon_startup_mappings = new string[]{
					"org/altbeacon/beacon/startup/RegionBootstrap:AltBeaconOrg.BoundBeacon.Startup.RegionBootstrap",
					"org/altbeacon/beacon/startup/RegionBootstrap$InternalBeaconConsumer:AltBeaconOrg.BoundBeacon.Startup.RegionBootstrap/InternalBeaconConsumer",
					"org/altbeacon/beacon/startup/StartupBroadcastReceiver:AltBeaconOrg.BoundBeacon.Startup.StartupBroadcastReceiver",
				};
			}
			return Lookup (package_org_altbeacon_beacon_startup_mappings, klass);
		}

		/// <summary>
		/// The one package outside org/altbeacon/beacon; its managed names use the
		/// AltBeaconOrg.Bluetooth namespace rather than AltBeaconOrg.BoundBeacon.
		/// </summary>
		static Type lookup_org_altbeacon_bluetooth_package (string klass)
		{
			if (package_org_altbeacon_bluetooth_mappings == null) {
				package_org_altbeacon_bluetooth_mappings = new string[]{
					"org/altbeacon/bluetooth/BleAdvertisement:AltBeaconOrg.Bluetooth.BleAdvertisement",
					"org/altbeacon/bluetooth/BluetoothCrashResolver:AltBeaconOrg.Bluetooth.BluetoothCrashResolver",
					"org/altbeacon/bluetooth/Pdu:AltBeaconOrg.Bluetooth.Pdu",
				};
			}
			// As with every other package, a name not in this three-entry table returns null from
			// Lookup.
			return Lookup (package_org_altbeacon_bluetooth_mappings, klass);
		}
	}
}
