/*
 * Wraps the Java GattBeaconTracker so it can be created and subclassed from managed code. The
 * public constructor builds a new Java object unless one is already bound. The n_Track callback
 * lets Java's track calls on an overriding subclass reach the managed Track method, and it
 * converts the Beacon argument and the result across JNI.
 */
using System;
using Android.Runtime;

namespace AltBeaconOrg.BoundBeacon.Service {

	[global::Android.Runtime.Register ("org/altbeacon/beacon/service/GattBeaconTracker", DoNotGenerateAcw=true)]
	public partial class GattBeaconTracker : global::Java.Lang.Object {
		/// <summary>
		/// Cached class reference, set by the first read of class_ref.
		/// </summary>
		internal static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("org/altbeacon/beacon/service/GattBeaconTracker", ref java_class_handle);
			}
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (GattBeaconTracker); }
		}

		protected GattBeaconTracker (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		static IntPtr id_ctor;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='org.altbeacon.beacon.service']/class[@name='GattBeaconTracker']/constructor[@name='GattBeaconTracker' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe GattBeaconTracker () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero handle means a Java peer is already bound to this instance, and creating
			// another would leave two Java objects behind one wrapper.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// A managed subclass is instantiated through its own Java type so that Java sees
				// its overrides. Only an exact GattBeaconTracker uses the cached no-argument
				// constructor ID of the bound class.
				if (GetType () != typeof (GattBeaconTracker)) {
					SetHandle (JNIEnv.StartCreateInstance (GetType (), "()V", new JValue [0]), JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, "()V");
				} else {
					if (id_ctor == IntPtr.Zero)
						id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
					SetHandle (JNIEnv.StartCreateInstance (class_ref, id_ctor), JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
				}
			} finally {
			}
		}

		static Delegate cb_track_Lorg_altbeacon_beacon_Beacon_;
#pragma warning disable 0169
		/// <summary>
		/// Builds the delegate for track once and reuses it on later requests.
		/// </summary>
		static Delegate GetTrack_Lorg_altbeacon_beacon_Beacon_Handler ()
		{
			if (cb_track_Lorg_altbeacon_beacon_Beacon_ == null)
				cb_track_Lorg_altbeacon_beacon_Beacon_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_Track_Lorg_altbeacon_beacon_Beacon_);
			return cb_track_Lorg_altbeacon_beacon_Beacon_;
		}

		static IntPtr n_Track_Lorg_altbeacon_beacon_Beacon_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::AltBeaconOrg.BoundBeacon.Service.GattBeaconTracker __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.Service.GattBeaconTracker> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The Beacon argument is wrapped without taking ownership, since its reference belongs
			// to the Java caller.
			global::AltBeaconOrg.BoundBeacon.Beacon p0 = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.Beacon> (native_p0, JniHandleOwnership.DoNotTransfer);
			// The managed result becomes a new local reference, which Java receives as the return
			// value of track.
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.Track (p0));
			return __ret;
		}
#pragma warning restore 0169

	}
}
