/*
 * Exposes the Java RangedBeacon class to managed code over JNI. Its Java fields are read and
 * written directly by field ID, and its methods are called on the wrapped Java object. Each n_
 * static callback is reached through a delegate cached by its handler method and lets Java invoke
 * a managed override. The public members switch to a non-virtual call when the object is a managed
 * subclass, so that Java-to-managed and managed-to-Java calls do not loop. Field IDs, method IDs
 * and the class handle sit in static fields, filled lazily and shared by all instances;
 * maxTrackingAge is a static Java field, so it is shared too.
 */
using System;
using Android.Runtime;
using Java.Interop;

using Java.Lang;


namespace AltBeaconOrg.BoundBeacon.Service {
	[global::Android.Runtime.RegisterAttribute ("org/altbeacon/beacon/service/RangedBeacon", DoNotGenerateAcw=true)]
	public partial class RangedBeacon : global::Java.Lang.Object {
		/// <summary>
		/// Cached JNI field ID for filter, resolved on the first get or set and reused afterwards.
		/// </summary>
		static IntPtr filter_jfieldId;

		[global::Android.Runtime.Register ("DEFAULT_MAX_TRACKING_AGE")]
		public const long DefaultMaxTrackingAge = 5000;

		[global::Android.Runtime.Register ("DEFAULT_SAMPLE_EXPIRATION_MILLISECONDS")]
		public const long DefaultSampleExpirationMilliseconds = 20000;

		[global::Android.Runtime.Register ("filter")]
		protected IRssiFilter Filter {
			get {
				if (filter_jfieldId == IntPtr.Zero)
					filter_jfieldId = JNIEnv.GetFieldID (class_ref, "filter", "Lorg/altbeacon/beacon/service/RssiFilter;");
				IntPtr __ret = JNIEnv.GetObjectField (Handle, filter_jfieldId);
				// TransferLocalRef lets the returned wrapper take over the local reference that
				// GetObjectField created, so it is not left pending in the JNI frame.
				return global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.Service.IRssiFilter> (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (filter_jfieldId == IntPtr.Zero)
					filter_jfieldId = JNIEnv.GetFieldID (class_ref, "filter", "Lorg/altbeacon/beacon/service/RssiFilter;");
				// ToLocalJniHandle makes a local reference for the value; the Java field keeps its
				// own reference once SetField stores it.
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					JNIEnv.SetField (Handle, filter_jfieldId, native_value);
				} finally {
					// Deleting the local reference in finally releases it even if SetField throws,
					// which keeps local references from piling up when the setter runs often.
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		static IntPtr lastTrackedTimeMillis_jfieldId;
		[global::Android.Runtime.Register ("lastTrackedTimeMillis")]
		protected long LastTrackedTimeMillis {
			get {
				if (lastTrackedTimeMillis_jfieldId == IntPtr.Zero)
					lastTrackedTimeMillis_jfieldId = JNIEnv.GetFieldID (class_ref, "lastTrackedTimeMillis", "J");
				return JNIEnv.GetLongField (Handle, lastTrackedTimeMillis_jfieldId);
			}
			set {
				if (lastTrackedTimeMillis_jfieldId == IntPtr.Zero)
					lastTrackedTimeMillis_jfieldId = JNIEnv.GetFieldID (class_ref, "lastTrackedTimeMillis", "J");
				try {
					JNIEnv.SetField (Handle, lastTrackedTimeMillis_jfieldId, value);
				} finally {
				}
			}
		}

		static IntPtr maxTrackingAge_jfieldId;
		[global::Android.Runtime.Register ("maxTrackingAge")]
		public static long MaxTrackingAge {
			get {
				if (maxTrackingAge_jfieldId == IntPtr.Zero)
					maxTrackingAge_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "maxTrackingAge", "J");
				return JNIEnv.GetStaticLongField (class_ref, maxTrackingAge_jfieldId);
			}
			set {
				if (maxTrackingAge_jfieldId == IntPtr.Zero)
					maxTrackingAge_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "maxTrackingAge", "J");
				try {
					JNIEnv.SetStaticField (class_ref, maxTrackingAge_jfieldId, value);
				} finally {
				}
			}
		}

		/// <summary>
		/// Global class reference filled in by the first read of class_ref; new hides the base
		/// field of the same name.
		/// </summary>
		internal static new IntPtr java_class_handle;

		static IntPtr id_ctor_Lorg_altbeacon_beacon_Beacon_;

		/// <summary>
		/// The runtime uses this constructor to wrap an existing Java instance; transfer says
		/// whether this wrapper owns the JNI reference it is given.
		/// </summary>
		protected RangedBeacon (IntPtr javaReference, JniHandleOwnership transfer) : 
				base (javaReference, transfer)
		{
		}

		/// <summary>
		/// FindClass resolves the class on the first call and stores the handle in
		/// java_class_handle; later reads return the cached handle.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("org/altbeacon/beacon/service/RangedBeacon", ref java_class_handle);
			}
		}

		/// <summary>
		/// ThresholdClass and ThresholdType let each member test whether the object is exactly
		/// RangedBeacon or a managed subclass.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get {
				return class_ref;
			}
		}

		protected override global::System.Type ThresholdType {
			get {
				return typeof (RangedBeacon);
			}
		}

		static Delegate cb_getBeacon;
		/// <summary>
		/// Connector named in the Register attribute of Beacon; the delegate is created on first
		/// use and cached so every Java call of getBeacon shares it.
		/// </summary>
		static Delegate GetGetBeaconHandler ()
		{
			if (cb_getBeacon == null)
				cb_getBeacon = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetBeacon);
			return cb_getBeacon;
		}

		static IntPtr n_GetBeacon (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer because Java still owns native__this; the Beacon goes back as a new
			// local reference that Java owns after the call.
			global::AltBeaconOrg.BoundBeacon.Service.RangedBeacon __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.Service.RangedBeacon> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.Beacon);
		}

		static Delegate cb_updateBeacon_Lorg_altbeacon_beacon_Beacon_;
#pragma warning disable 0169
		static Delegate GetUpdateBeacon_Lorg_altbeacon_beacon_Beacon_Handler ()
		{
			if (cb_updateBeacon_Lorg_altbeacon_beacon_Beacon_ == null)
				cb_updateBeacon_Lorg_altbeacon_beacon_Beacon_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_UpdateBeacon_Lorg_altbeacon_beacon_Beacon_);
			return cb_updateBeacon_Lorg_altbeacon_beacon_Beacon_;
		}

		static void n_UpdateBeacon_Lorg_altbeacon_beacon_Beacon_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::AltBeaconOrg.BoundBeacon.Service.RangedBeacon __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.Service.RangedBeacon> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Neither reference is owned by this callback, so both lookups use DoNotTransfer
			// before the call is forwarded to the managed UpdateBeacon.
			global::AltBeaconOrg.BoundBeacon.Beacon p0 = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.Beacon> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.UpdateBeacon (p0);
		}
#pragma warning restore 0169

		static IntPtr id_getBeacon;
		public virtual unsafe global::AltBeaconOrg.BoundBeacon.Beacon Beacon {
			[Register ("getBeacon", "()Lorg/altbeacon/beacon/Beacon;", "GetGetBeaconHandler")]
			get {
				if (id_getBeacon == IntPtr.Zero)
					id_getBeacon = JNIEnv.GetMethodID (class_ref, "getBeacon", "()Lorg/altbeacon/beacon/Beacon;");
				try {

					// An exact RangedBeacon takes the cached method ID and a virtual call. A
					// managed subclass takes a non-virtual call to the Java implementation,
					// because a virtual call could re-enter the override through n_GetBeacon and
					// recurse. That branch looks up the method ID on every call.
					if (GetType () == ThresholdType)
						return global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.Beacon> (JNIEnv.CallObjectMethod (Handle, id_getBeacon), JniHandleOwnership.TransferLocalRef);
					else
						return global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.Beacon> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getBeacon", "()Lorg/altbeacon/beacon/Beacon;")), JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		static Delegate cb_isExpired;
		static Delegate GetIsExpiredHandler ()
		{
			if (cb_isExpired == null)
				cb_isExpired = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsExpired);
			return cb_isExpired;
		}

		static bool n_IsExpired (IntPtr jnienv, IntPtr native__this)
		{
			global::AltBeaconOrg.BoundBeacon.Service.RangedBeacon __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.Service.RangedBeacon> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Returns the managed IsExpired value, so a managed override of IsExpired is what Java
			// sees when it calls isExpired.
			return __this.IsExpired;
		}

		static IntPtr id_isExpired;
		public virtual unsafe bool IsExpired {
			[Register ("isExpired", "()Z", "GetIsExpiredHandler")]
			get {
				if (id_isExpired == IntPtr.Zero)
					id_isExpired = JNIEnv.GetMethodID (class_ref, "isExpired", "()Z");
				try {

					// The boolean comes straight from the Java method; this wrapper caches no
					// expiry state and recomputes none.
					if (GetType () == ThresholdType)
						return JNIEnv.CallBooleanMethod (Handle, id_isExpired);
					else
						return JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "isExpired", "()Z"));
				} finally {
				}
			}
		}

		static Delegate cb_isTracked;
		static Delegate GetIsTrackedHandler ()
		{
			if (cb_isTracked == null)
				cb_isTracked = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsTracked);
			return cb_isTracked;
		}

		static bool n_IsTracked (IntPtr jnienv, IntPtr native__this)
		{
			global::AltBeaconOrg.BoundBeacon.Service.RangedBeacon __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.Service.RangedBeacon> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Java's isTracked and setTracked each reach the same managed Tracked property through
			// their own callback, one for the getter and one for the setter.
			return __this.Tracked;
		}

		static Delegate cb_setTracked_Z;
		static Delegate GetSetTracked_ZHandler ()
		{
			if (cb_setTracked_Z == null)
				cb_setTracked_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SetTracked_Z);
			return cb_setTracked_Z;
		}

		static void n_SetTracked_Z (IntPtr jnienv, IntPtr native__this, bool p0)
		{
			global::AltBeaconOrg.BoundBeacon.Service.RangedBeacon __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.Service.RangedBeacon> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Tracked = p0;
		}

		static IntPtr id_isTracked;
		static IntPtr id_setTracked_Z;
		public virtual unsafe bool Tracked {
			[Register ("isTracked", "()Z", "GetIsTrackedHandler")]
			get {
				if (id_isTracked == IntPtr.Zero)
					id_isTracked = JNIEnv.GetMethodID (class_ref, "isTracked", "()Z");
				try {

					if (GetType () == ThresholdType)
						return JNIEnv.CallBooleanMethod (Handle, id_isTracked);
					else
						return JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "isTracked", "()Z"));
				} finally {
				}
			}
			[Register ("setTracked", "(Z)V", "GetSetTracked_ZHandler")]
			set {
				if (id_setTracked_Z == IntPtr.Zero)
					id_setTracked_Z = JNIEnv.GetMethodID (class_ref, "setTracked", "(Z)V");
				try {
					// The single boolean argument is packed into a one-element JValue array, which
					// the JNI call expects; both the virtual and the non-virtual branch pass the
					// same array.
					JValue[] __args = new JValue [1];
					__args [0] = new JValue (value);
					if (GetType () == ThresholdType)
						JNIEnv.CallVoidMethod (Handle, id_setTracked_Z, __args);
					else
						JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setTracked", "(Z)V"), __args);
				} finally {
				}
			}
		}

		static Delegate cb_getTrackingAge;
		static Delegate GetGetTrackingAgeHandler ()
		{
			if (cb_getTrackingAge == null)
				cb_getTrackingAge = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, long>) n_GetTrackingAge);
			return cb_getTrackingAge;
		}

		static long n_GetTrackingAge (IntPtr jnienv, IntPtr native__this)
		{
			global::AltBeaconOrg.BoundBeacon.Service.RangedBeacon __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.Service.RangedBeacon> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.TrackingAge;
		}

		static IntPtr id_getTrackingAge;
		public virtual unsafe long TrackingAge {
			[Register ("getTrackingAge", "()J", "GetGetTrackingAgeHandler")]
			get {
				if (id_getTrackingAge == IntPtr.Zero)
					id_getTrackingAge = JNIEnv.GetMethodID (class_ref, "getTrackingAge", "()J");
				try {

					// The long comes from Java's getTrackingAge (signature ()J); the same dispatch
					// rule as Beacon applies.
					if (GetType () == ThresholdType)
						return JNIEnv.CallLongMethod (Handle, id_getTrackingAge);
					else
						return JNIEnv.CallNonvirtualLongMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getTrackingAge", "()J"));
				} finally {
				}
			}
		}

		static Delegate cb_addMeasurement_Ljava_lang_Integer_;
		static Delegate GetAddMeasurement_Ljava_lang_Integer_Handler ()
		{
			if (cb_addMeasurement_Ljava_lang_Integer_ == null)
				cb_addMeasurement_Ljava_lang_Integer_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_AddMeasurement_Ljava_lang_Integer_);
			return cb_addMeasurement_Ljava_lang_Integer_;
		}

		static void n_AddMeasurement_Ljava_lang_Integer_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::AltBeaconOrg.BoundBeacon.Service.RangedBeacon __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.Service.RangedBeacon> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The measurement arrives as a boxed java.lang.Integer reference rather than a
			// primitive int, so it is wrapped without ownership before it reaches AddMeasurement.
			global::Java.Lang.Integer p0 = global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.AddMeasurement (p0);
		}

		static IntPtr id_addMeasurement_Ljava_lang_Integer_;

		static Delegate cb_commitMeasurements;
#pragma warning disable 0169
		static Delegate GetCommitMeasurementsHandler ()
		{
			if (cb_commitMeasurements == null)
				cb_commitMeasurements = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_CommitMeasurements);
			return cb_commitMeasurements;
		}

		static void n_CommitMeasurements (IntPtr jnienv, IntPtr native__this)
		{
			global::AltBeaconOrg.BoundBeacon.Service.RangedBeacon __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.Service.RangedBeacon> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Forwards Java's commitMeasurements call to the managed CommitMeasurements, so a
			// managed override runs when Java calls it.
			__this.CommitMeasurements ();
		}
#pragma warning restore 0169

		static Delegate cb_noMeasurementsAvailable;
#pragma warning disable 0169
		static Delegate GetNoMeasurementsAvailableHandler ()
		{
			if (cb_noMeasurementsAvailable == null)
				cb_noMeasurementsAvailable = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_NoMeasurementsAvailable);
			return cb_noMeasurementsAvailable;
		}

		static bool n_NoMeasurementsAvailable (IntPtr jnienv, IntPtr native__this)
		{
			global::AltBeaconOrg.BoundBeacon.Service.RangedBeacon __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.Service.RangedBeacon> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Returns the managed result of NoMeasurementsAvailable as the Java boolean.
			return __this.NoMeasurementsAvailable ();
		}
#pragma warning restore 0169

		static IntPtr id_commitMeasurements;
		[Register ("commitMeasurements", "()V", "GetCommitMeasurementsHandler")]
		public virtual unsafe void CommitMeasurements ()
		{
			if (id_commitMeasurements == IntPtr.Zero)
				id_commitMeasurements = JNIEnv.GetMethodID (class_ref, "commitMeasurements", "()V");
			try {

				// No arguments and no result; the only effect is whatever the Java
				// commitMeasurements does to the object's state.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod (Handle, id_commitMeasurements);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "commitMeasurements", "()V"));
			} finally {
			}
		}

		static IntPtr id_noMeasurementsAvailable;
		[Register ("noMeasurementsAvailable", "()Z", "GetNoMeasurementsAvailableHandler")]
		public virtual unsafe bool NoMeasurementsAvailable ()
		{
			if (id_noMeasurementsAvailable == IntPtr.Zero)
				id_noMeasurementsAvailable = JNIEnv.GetMethodID (class_ref, "noMeasurementsAvailable", "()Z");
			try {

				// Reports the Java method's answer directly; the same exact-type test picks a
				// virtual or a non-virtual call.
				if (GetType () == ThresholdType)
					return JNIEnv.CallBooleanMethod (Handle, id_noMeasurementsAvailable);
				else
					return JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "noMeasurementsAvailable", "()Z"));
			} finally {
			}
		}

		static IntPtr id_setMaxTrackinAge_I;
		static IntPtr id_setSampleExpirationMilliseconds_J;
		static IntPtr id_updateBeacon_Lorg_altbeacon_beacon_Beacon_;
	}
}
