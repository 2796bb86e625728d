using Java.Interop;

using Android.Runtime;

namespace AltBeaconOrg.Bluetooth {
	public partial class BluetoothCrashResolver {

		/// <java-name>org/altbeacon/bluetooth/BluetoothCrashResolver$UpdateNotifier</java-name>
		[Register ("org/altbeacon/bluetooth/BluetoothCrashResolver$UpdateNotifier", "", "AltBeaconOrg.Bluetooth.BluetoothCrashResolver/IUpdateNotifierInvoker")]
		public interface IUpdateNotifier : IJavaObject {

			/// <java-name>dataUpdated</java-name>
			[Register ("dataUpdated", "()V", "GetDataUpdatedHandler:AltBeaconOrg.Bluetooth.BluetoothCrashResolver/IUpdateNotifierInvoker, AndroidAltBeaconLibrary")]
			void DataUpdated ();

		}

	}

}
