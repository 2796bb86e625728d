/*
 * Forwards six methods on GattBeaconTracker, RangeState, RangedBeacon and CycledLeScanner to their
 * Java peers through JNI. Each method resolves its Java method ID once into a static field and
 * packs its arguments into a JValue array. It then calls the Java method virtually when the object
 * is exactly the bound type, or nonvirtually on ThresholdClass for a managed subclass. Only Track
 * returns a value; the rest return nothing.
 */
using System;
using Android.Runtime;

namespace AltBeaconOrg.BoundBeacon.Service {

	public partial class GattBeaconTracker {

		/// <summary>
		/// The ID is zero until the first Track call stores it, and it is shared by every instance.
		/// </summary>
		static IntPtr id_track_Lorg_altbeacon_beacon_Beacon_;
		[Register ("track", "(Lorg/altbeacon/beacon/Beacon;)Lorg/altbeacon/beacon/Beacon;", "GetTrack_Lorg_altbeacon_beacon_Beacon_Handler")]
		public virtual unsafe global::AltBeaconOrg.BoundBeacon.Beacon Track (global::AltBeaconOrg.BoundBeacon.Beacon p0)
		{
			if (id_track_Lorg_altbeacon_beacon_Beacon_ == IntPtr.Zero)
				id_track_Lorg_altbeacon_beacon_Beacon_ = JNIEnv.GetMethodID (class_ref, "track", "(Lorg/altbeacon/beacon/Beacon;)Lorg/altbeacon/beacon/Beacon;");
			try {
				JValue[] __args = new JValue [1];
				__args [0] = new JValue (p0);
				// The nonvirtual branch runs the Java implementation directly, so a subclass
				// override that calls base does not come back into itself. GetObject wraps the
				// returned reference and takes over its local reference.
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.Beacon> (JNIEnv.CallObjectMethod (Handle, id_track_Lorg_altbeacon_beacon_Beacon_, __args), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.Beacon> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "track", "(Lorg/altbeacon/beacon/Beacon;)Lorg/altbeacon/beacon/Beacon;"), __args), JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}
	}

	public partial class RangeState {

		/// <summary>
		/// Uses the same resolve-once, then virtual-or-nonvirtual pattern as Track, but discards
		/// any result.
		/// </summary>
		[Register ("addBeacon", "(Lorg/altbeacon/beacon/Beacon;)V", "GetAddBeacon_Lorg_altbeacon_beacon_Beacon_Handler")]
		public virtual unsafe void AddBeacon (global::AltBeaconOrg.BoundBeacon.Beacon p0)
		{
			if (id_addBeacon_Lorg_altbeacon_beacon_Beacon_ == IntPtr.Zero)
				id_addBeacon_Lorg_altbeacon_beacon_Beacon_ = JNIEnv.GetMethodID (class_ref, "addBeacon", "(Lorg/altbeacon/beacon/Beacon;)V");
			try {
				JValue[] __args = new JValue [1];
				__args [0] = new JValue (p0);
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod (Handle, id_addBeacon_Lorg_altbeacon_beacon_Beacon_, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "addBeacon", "(Lorg/altbeacon/beacon/Beacon;)V"), __args);
			} finally {
			}
		}
	}

	public partial class RangedBeacon {

		[Register ("updateBeacon", "(Lorg/altbeacon/beacon/Beacon;)V", "GetUpdateBeacon_Lorg_altbeacon_beacon_Beacon_Handler")]
		public virtual unsafe void UpdateBeacon (global::AltBeaconOrg.BoundBeacon.Beacon p0)
		{
			if (id_updateBeacon_Lorg_altbeacon_beacon_Beacon_ == IntPtr.Zero)
				id_updateBeacon_Lorg_altbeacon_beacon_Beacon_ = JNIEnv.GetMethodID (class_ref, "updateBeacon", "(Lorg/altbeacon/beacon/Beacon;)V");
			try {
				JValue[] __args = new JValue [1];
				__args [0] = new JValue (p0);
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod (Handle, id_updateBeacon_Lorg_altbeacon_beacon_Beacon_, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "updateBeacon", "(Lorg/altbeacon/beacon/Beacon;)V"), __args);
			} finally {
			}
		}

		/// <summary>
		/// p0 is a Java Integer object, not an int, so the value travels as an object reference
		/// rather than a primitive.
		/// </summary>
		[Register ("addMeasurement", "(Ljava/lang/Integer;)V", "GetAddMeasurement_Ljava_lang_Integer_Handler")]
		public virtual unsafe void AddMeasurement (global::Java.Lang.Integer p0)
		{
			if (id_addMeasurement_Ljava_lang_Integer_ == IntPtr.Zero)
				id_addMeasurement_Ljava_lang_Integer_ = JNIEnv.GetMethodID (class_ref, "addMeasurement", "(Ljava/lang/Integer;)V");
			try {
				JValue[] __args = new JValue [1];
				__args [0] = new JValue (p0);
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod (Handle, id_addMeasurement_Ljava_lang_Integer_, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "addMeasurement", "(Ljava/lang/Integer;)V"), __args);
			} finally {
			}
		}
	}
}

namespace AltBeaconOrg.BoundBeacon.Service.Scanner {

	public abstract partial class CycledLeScanner {

		/// <summary>
		/// Protected, so only subclasses of the abstract scanner call it. The flag is passed as a
		/// Java Boolean object.
		/// </summary>
		[Register ("scanLeDevice", "(Ljava/lang/Boolean;)V", "GetScanLeDevice_Ljava_lang_Boolean_Handler")]
		protected virtual unsafe void ScanLeDevice (global::Java.Lang.Boolean p0)
		{
			if (id_scanLeDevice_Ljava_lang_Boolean_ == IntPtr.Zero)
				id_scanLeDevice_Ljava_lang_Boolean_ = JNIEnv.GetMethodID (class_ref, "scanLeDevice", "(Ljava/lang/Boolean;)V");
			try {
				JValue[] __args = new JValue [1];
				__args [0] = new JValue (p0);
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod (Handle, id_scanLeDevice_Ljava_lang_Boolean_, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "scanLeDevice", "(Ljava/lang/Boolean;)V"), __args);
			} finally {
			}
		}

		[Register ("setScanPeriods", "(JJZ)V", "GetSetScanPeriods_JJZHandler")]
		public virtual unsafe void SetScanPeriods (long p0, long p1, bool p2)
		{
			if (id_setScanPeriods_JJZ == IntPtr.Zero)
				id_setScanPeriods_JJZ = JNIEnv.GetMethodID (class_ref, "setScanPeriods", "(JJZ)V");
			try {
				// The three values travel in the order of the (JJZ)V signature: two Java longs,
				// then a boolean.
				JValue[] __args = new JValue [3];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (p1);
				__args [2] = new JValue (p2);
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod (Handle, id_setScanPeriods_JJZ, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setScanPeriods", "(JJZ)V"), __args);
			} finally {
			}
		}
	}
}
