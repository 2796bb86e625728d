/*
 * Exposes the Java RangeState class to managed code over JNI. Calls go two ways: the public
 * members call into the Java object, and the n_ static callbacks let Java calls of getCallback,
 * addBeacon and finalizeBeacons run managed overrides. Java reaches those callbacks through
 * delegates that are built once and cached. The class handle and the method IDs are cached lazily
 * in static fields shared by all instances, and class_ref must resolve before any method ID can be
 * looked up.
 */
using System;
using Android.Runtime;
using System.Collections.Generic;
using Java.Interop;


using Java.Lang;


namespace AltBeaconOrg.BoundBeacon.Service {
	[global::Android.Runtime.RegisterAttribute ("org/altbeacon/beacon/service/RangeState", DoNotGenerateAcw=true)]
	public partial class RangeState : global::Java.Lang.Object {
		/// <summary>
		/// Global class reference, filled in by the first read of class_ref and reused after that;
		/// new hides the base field of the same name.
		/// </summary>
		internal static new IntPtr java_class_handle;

		static IntPtr id_ctor_Lorg_altbeacon_beacon_service_Callback_;

		/// <summary>
		/// The runtime uses this constructor to wrap an existing Java instance; transfer says
		/// whether the wrapper takes over the JNI reference.
		/// </summary>
		protected RangeState (IntPtr javaReference, JniHandleOwnership transfer) : 
				base (javaReference, transfer)
		{
		}

		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("org/altbeacon/beacon/service/RangeState", ref java_class_handle);
			}
		}

		protected override IntPtr ThresholdClass {
			get {
				return class_ref;
			}
		}

		protected override global::System.Type ThresholdType {
			get {
				return typeof (RangeState);
			}
		}

		static Delegate cb_getCallback;
		/// <summary>
		/// Connector named in Callback's Register attribute; it creates the delegate once so every
		/// Java call of getCallback shares it.
		/// </summary>
		static Delegate GetGetCallbackHandler ()
		{
			if (cb_getCallback == null)
				cb_getCallback = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetCallback);
			return cb_getCallback;
		}

		static IntPtr n_GetCallback (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer because the incoming reference stays with the JNI caller; the result
			// goes back as a fresh local reference for Java to own.
			global::AltBeaconOrg.BoundBeacon.Service.RangeState __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.Service.RangeState> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.Callback);
		}

		static Delegate cb_addBeacon_Lorg_altbeacon_beacon_Beacon_;
#pragma warning disable 0169
		static Delegate GetAddBeacon_Lorg_altbeacon_beacon_Beacon_Handler ()
		{
			if (cb_addBeacon_Lorg_altbeacon_beacon_Beacon_ == null)
				cb_addBeacon_Lorg_altbeacon_beacon_Beacon_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_AddBeacon_Lorg_altbeacon_beacon_Beacon_);
			return cb_addBeacon_Lorg_altbeacon_beacon_Beacon_;
		}

		static void n_AddBeacon_Lorg_altbeacon_beacon_Beacon_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::AltBeaconOrg.BoundBeacon.Service.RangeState __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.Service.RangeState> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::AltBeaconOrg.BoundBeacon.Beacon p0 = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.Beacon> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.AddBeacon (p0);
		}
#pragma warning restore 0169

		static Delegate cb_finalizeBeacons;
#pragma warning disable 0169
		static Delegate GetFinalizeBeaconsHandler ()
		{
			if (cb_finalizeBeacons == null)
				cb_finalizeBeacons = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_FinalizeBeacons);
			return cb_finalizeBeacons;
		}

		static IntPtr n_FinalizeBeacons (IntPtr jnienv, IntPtr native__this)
		{
			global::AltBeaconOrg.BoundBeacon.Service.RangeState __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.Service.RangeState> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Hands the managed collection back to Java as a local JNI handle for a
			// java.util.Collection.
			return global::Android.Runtime.JavaCollection<global::AltBeaconOrg.BoundBeacon.Beacon>.ToLocalJniHandle (__this.FinalizeBeacons ());
		}
#pragma warning restore 0169

		static IntPtr id_getCallback;
		public virtual unsafe global::AltBeaconOrg.BoundBeacon.Service.Callback Callback {
			[Register ("getCallback", "()Lorg/altbeacon/beacon/service/Callback;", "GetGetCallbackHandler")]
			get {
				if (id_getCallback == IntPtr.Zero)
					id_getCallback = JNIEnv.GetMethodID (class_ref, "getCallback", "()Lorg/altbeacon/beacon/service/Callback;");
				try {

					// An exact RangeState uses a virtual call. A managed subclass gets a
					// non-virtual call to the Java implementation, because a virtual call could
					// route back through n_GetCallback into the override and recurse. The method
					// ID in that branch is looked up on every call.
					if (GetType () == ThresholdType)
						return global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.Service.Callback> (JNIEnv.CallObjectMethod (Handle, id_getCallback), JniHandleOwnership.TransferLocalRef);
					else
						return global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.Service.Callback> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getCallback", "()Lorg/altbeacon/beacon/service/Callback;")), JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		static IntPtr id_addBeacon_Lorg_altbeacon_beacon_Beacon_;

		static IntPtr id_finalizeBeacons;
		[Register ("finalizeBeacons", "()Ljava/util/Collection;", "GetFinalizeBeaconsHandler")]
		public virtual unsafe ICollection<global::AltBeaconOrg.BoundBeacon.Beacon> FinalizeBeacons ()
		{
			if (id_finalizeBeacons == IntPtr.Zero)
				id_finalizeBeacons = JNIEnv.GetMethodID (class_ref, "finalizeBeacons", "()Ljava/util/Collection;");
			try {

				// Same dispatch rule as Callback; FromJniHandle wraps the returned collection as
				// ICollection<Beacon>, taking over the local reference.
				if (GetType () == ThresholdType)
					return global::Android.Runtime.JavaCollection<global::AltBeaconOrg.BoundBeacon.Beacon>.FromJniHandle (JNIEnv.CallObjectMethod (Handle, id_finalizeBeacons), JniHandleOwnership.TransferLocalRef);
				else
					return global::Android.Runtime.JavaCollection<global::AltBeaconOrg.BoundBeacon.Beacon>.FromJniHandle (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "finalizeBeacons", "()Ljava/util/Collection;")), JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		static IntPtr id_setUseTrackingCache_Z;
	}
}
