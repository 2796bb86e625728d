/*
 * Forwards two calls on a BluetoothCrashResolver to its Java peer through JNI. The first reports a
 * scanned device together with the LE scan callback that saw it. The second installs an update
 * notifier. Both methods resolve the Java method ID once into a static field, pack their arguments
 * into a JValue array, and then call either virtually or nonvirtually, depending on the runtime
 * type.
 */
using System;
using Android.Runtime;

namespace AltBeaconOrg.Bluetooth {

	public partial class BluetoothCrashResolver {

		/// <summary>
		/// The Register attribute ties this virtual method to the Java name and signature. It also
		/// names the connector handler that is used when a managed subclass overrides it.
		/// </summary>
		[Register ("notifyScannedDevice", "(Landroid/bluetooth/BluetoothDevice;Landroid/bluetooth/BluetoothAdapter$LeScanCallback;)V", "GetNotifyScannedDevice_Landroid_bluetooth_BluetoothDevice_Landroid_bluetooth_BluetoothAdapter_LeScanCallback_Handler")]
		public virtual unsafe void NotifyScannedDevice (global::Android.Bluetooth.BluetoothDevice p0, global::Android.Bluetooth.BluetoothAdapter.ILeScanCallback p1)
		{
			// A zero field means the method ID has not been resolved yet, so the lookup runs only
			// on the first call.
			if (id_notifyScannedDevice_Landroid_bluetooth_BluetoothDevice_Landroid_bluetooth_BluetoothAdapter_LeScanCallback_ == IntPtr.Zero)
				id_notifyScannedDevice_Landroid_bluetooth_BluetoothDevice_Landroid_bluetooth_BluetoothAdapter_LeScanCallback_ = JNIEnv.GetMethodID (class_ref, "notifyScannedDevice", "(Landroid/bluetooth/BluetoothDevice;Landroid/bluetooth/BluetoothAdapter$LeScanCallback;)V");
			// The finally block is empty because these arguments create no local JNI references
			// that would need deleting.
			try {
				JValue[] __args = new JValue [2];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (p1);
				// When the object is exactly the bound type, a normal virtual call lets Java
				// dispatch. For a managed subclass, the nonvirtual call on ThresholdClass runs the
				// Java implementation directly, so an override that calls base does not loop back
				// into itself.
				if (((object) this).GetType () == ThresholdType)
					JNIEnv.CallVoidMethod (Handle, id_notifyScannedDevice_Landroid_bluetooth_BluetoothDevice_Landroid_bluetooth_BluetoothAdapter_LeScanCallback_, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "notifyScannedDevice", "(Landroid/bluetooth/BluetoothDevice;Landroid/bluetooth/BluetoothAdapter$LeScanCallback;)V"), __args);
			} finally {
			}
		}

		[Register ("setUpdateNotifier", "(Lorg/altbeacon/bluetooth/BluetoothCrashResolver$UpdateNotifier;)V", "GetSetUpdateNotifier_Lorg_altbeacon_bluetooth_BluetoothCrashResolver_UpdateNotifier_Handler")]
		public virtual unsafe void SetUpdateNotifier (global::AltBeaconOrg.Bluetooth.BluetoothCrashResolver.IUpdateNotifier p0)
		{
			if (id_setUpdateNotifier_Lorg_altbeacon_bluetooth_BluetoothCrashResolver_UpdateNotifier_ == IntPtr.Zero)
				id_setUpdateNotifier_Lorg_altbeacon_bluetooth_BluetoothCrashResolver_UpdateNotifier_ = JNIEnv.GetMethodID (class_ref, "setUpdateNotifier", "(Lorg/altbeacon/bluetooth/BluetoothCrashResolver$UpdateNotifier;)V");
			try {
				JValue[] __args = new JValue [1];
				__args [0] = new JValue (p0);
				if (((object) this).GetType () == ThresholdType)
					JNIEnv.CallVoidMethod (Handle, id_setUpdateNotifier_Lorg_altbeacon_bluetooth_BluetoothCrashResolver_UpdateNotifier_, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setUpdateNotifier", "(Lorg/altbeacon/bluetooth/BluetoothCrashResolver$UpdateNotifier;)V"), __args);
			} finally {
			}
		}
	}
}
