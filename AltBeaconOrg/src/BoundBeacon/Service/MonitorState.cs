/*
 * Wraps the Java MonitorState object. Reading Callback, IsInside or IsNewlyOutside, or calling
 * MarkInside, resolves the Java method ID on first use, caches it in a static field and then
 * invokes the method on the wrapped handle. The class reference is found once through class_ref
 * and shared by every lookup. Each member also has an n_ callback and a handler getter, so a call
 * arriving from Java on a managed subclass is routed to the managed override and its result
 * converted back to a JNI value.
 */
using System;
using Android.Runtime;

namespace AltBeaconOrg.BoundBeacon.Service {

	[global::Android.Runtime.Register ("org/altbeacon/beacon/service/MonitorState", DoNotGenerateAcw=true)]
	public class MonitorState : global::Java.Lang.Object {

		/// <summary>
		/// Filled by JNIEnv.FindClass on the first access to class_ref. All method ID lookups below
		/// go through it.
		/// </summary>
		internal static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("org/altbeacon/beacon/service/MonitorState", ref java_class_handle);
			}
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (MonitorState); }
		}

		/// <summary>
		/// Only wraps an existing Java object; nothing here creates a new MonitorState from managed
		/// code.
		/// </summary>
		protected MonitorState (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		static Delegate cb_getCallback;
#pragma warning disable 0169
		/// <summary>
		/// Built on the first request and kept in a static field, so the delegate stays reachable
		/// for as long as Java may call it.
		/// </summary>
		static Delegate GetGetCallbackHandler ()
		{
			if (cb_getCallback == null)
				cb_getCallback = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetCallback);
			return cb_getCallback;
		}

		static IntPtr n_GetCallback (IntPtr jnienv, IntPtr native__this)
		{
			global::AltBeaconOrg.BoundBeacon.Service.MonitorState __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.Service.MonitorState> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The Callback object goes back to Java as a new local reference.
			return JNIEnv.ToLocalJniHandle (__this.Callback);
		}
#pragma warning restore 0169

		static IntPtr id_getCallback;
		public virtual unsafe global::AltBeaconOrg.BoundBeacon.Service.Callback Callback {
			// Metadata.xml XPath method reference: path="/api/package[@name='org.altbeacon.beacon.service']/class[@name='MonitorState']/method[@name='getCallback' and count(parameter)=0]"
			[Register ("getCallback", "()Lorg/altbeacon/beacon/service/Callback;", "GetGetCallbackHandler")]
			get {
				if (id_getCallback == IntPtr.Zero)
					id_getCallback = JNIEnv.GetMethodID (class_ref, "getCallback", "()Lorg/altbeacon/beacon/service/Callback;");
				try {
					// An exact MonitorState makes a virtual call. A managed subclass makes a
					// nonvirtual call into the Java implementation, because a virtual call would
					// come back through n_GetCallback to the override and loop.
					if (GetType () == ThresholdType)
						return global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.Service.Callback> (JNIEnv.CallObjectMethod  (Handle, id_getCallback), JniHandleOwnership.TransferLocalRef);
					else
						return global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.Service.Callback> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getCallback", "()Lorg/altbeacon/beacon/service/Callback;")), JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		static Delegate cb_isInside;
#pragma warning disable 0169
		static Delegate GetIsInsideHandler ()
		{
			if (cb_isInside == null)
				cb_isInside = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsInside);
			return cb_isInside;
		}

		static bool n_IsInside (IntPtr jnienv, IntPtr native__this)
		{
			global::AltBeaconOrg.BoundBeacon.Service.MonitorState __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.Service.MonitorState> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Returns the managed value of IsInside, which reaches Java as the boolean result of
			// isInside.
			return __this.IsInside;
		}
#pragma warning restore 0169

		static IntPtr id_isInside;
		public virtual unsafe bool IsInside {
			// Metadata.xml XPath method reference: path="/api/package[@name='org.altbeacon.beacon.service']/class[@name='MonitorState']/method[@name='isInside' and count(parameter)=0]"
			[Register ("isInside", "()Z", "GetIsInsideHandler")]
			get {
				if (id_isInside == IntPtr.Zero)
					id_isInside = JNIEnv.GetMethodID (class_ref, "isInside", "()Z");
				try {
					// Same virtual or nonvirtual choice as Callback. In the subclass branch the
					// method ID is looked up again on each read instead of being cached.
					if (GetType () == ThresholdType)
						return JNIEnv.CallBooleanMethod  (Handle, id_isInside);
					else
						return JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "isInside", "()Z"));
				} finally {
				}
			}
		}

		static Delegate cb_isNewlyOutside;
#pragma warning disable 0169
		static Delegate GetIsNewlyOutsideHandler ()
		{
			if (cb_isNewlyOutside == null)
				cb_isNewlyOutside = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsNewlyOutside);
			return cb_isNewlyOutside;
		}

		static bool n_IsNewlyOutside (IntPtr jnienv, IntPtr native__this)
		{
			global::AltBeaconOrg.BoundBeacon.Service.MonitorState __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.Service.MonitorState> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Lets a managed override of IsNewlyOutside answer Java's isNewlyOutside calls.
			return __this.IsNewlyOutside;
		}
#pragma warning restore 0169

		static IntPtr id_isNewlyOutside;
		public virtual unsafe bool IsNewlyOutside {
			// Metadata.xml XPath method reference: path="/api/package[@name='org.altbeacon.beacon.service']/class[@name='MonitorState']/method[@name='isNewlyOutside' and count(parameter)=0]"
			[Register ("isNewlyOutside", "()Z", "GetIsNewlyOutsideHandler")]
			get {
				if (id_isNewlyOutside == IntPtr.Zero)
					id_isNewlyOutside = JNIEnv.GetMethodID (class_ref, "isNewlyOutside", "()Z");
				try {
					// Uses the cached ID only for an exact MonitorState; a subclass reaches the
					// Java implementation directly so it cannot re-enter its own override.
					if (GetType () == ThresholdType)
						return JNIEnv.CallBooleanMethod  (Handle, id_isNewlyOutside);
					else
						return JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "isNewlyOutside", "()Z"));
				} finally {
				}
			}
		}

		static Delegate cb_markInside;
#pragma warning disable 0169
		static Delegate GetMarkInsideHandler ()
		{
			if (cb_markInside == null)
				cb_markInside = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_MarkInside);
			return cb_markInside;
		}

		static bool n_MarkInside (IntPtr jnienv, IntPtr native__this)
		{
			global::AltBeaconOrg.BoundBeacon.Service.MonitorState __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.Service.MonitorState> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// A markInside call from Java on a managed subclass runs the managed MarkInside and
			// returns its boolean.
			return __this.MarkInside ();
		}
#pragma warning restore 0169

		static IntPtr id_markInside;
		// Metadata.xml XPath method reference: path="/api/package[@name='org.altbeacon.beacon.service']/class[@name='MonitorState']/method[@name='markInside' and count(parameter)=0]"
		[Register ("markInside", "()Z", "GetMarkInsideHandler")]
		public virtual unsafe bool MarkInside ()
		{
			if (id_markInside == IntPtr.Zero)
				id_markInside = JNIEnv.GetMethodID (class_ref, "markInside", "()Z");
			try {

				// The boolean from the Java markInside is returned unchanged; its meaning is
				// decided on the Java side.
				if (GetType () == ThresholdType)
					return JNIEnv.CallBooleanMethod  (Handle, id_markInside);
				else
					return JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "markInside", "()Z"));
			} finally {
			}
		}

	}
}
