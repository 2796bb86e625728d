/*
 * Exposes a Java DetectionTracker object to managed code. The Java class reference is looked up
 * once and cached, and each method ID is resolved on first use and kept in a static field.
 * Instance fetches the object from the static getInstance, while LastDetectionTime and
 * RecordDetection forward to the matching instance methods through JNI. The n_ callbacks route
 * calls arriving from Java back into managed overrides of those two members.
 */
using System;
using Android.Runtime;

namespace AltBeaconOrg.BoundBeacon.Service {

	[global::Android.Runtime.Register ("org/altbeacon/beacon/service/DetectionTracker", DoNotGenerateAcw=true)]
	public class DetectionTracker : global::Java.Lang.Object {

		/// <summary>
		/// Cached class reference, filled in by the first read of class_ref and zero until then.
		/// </summary>
		internal static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("org/altbeacon/beacon/service/DetectionTracker", ref java_class_handle);
			}
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (DetectionTracker); }
		}

		/// <summary>
		/// Wraps an existing Java object, and the transfer value decides whether this wrapper takes
		/// over the passed reference. Because this constructor is protected, other code gets an
		/// object through Instance instead.
		/// </summary>
		protected DetectionTracker (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		static IntPtr id_getInstance;
		public static unsafe global::AltBeaconOrg.BoundBeacon.Service.DetectionTracker Instance {
			// Metadata.xml XPath method reference: path="/api/package[@name='org.altbeacon.beacon.service']/class[@name='DetectionTracker']/method[@name='getInstance' and count(parameter)=0]"
			[Register ("getInstance", "()Lorg/altbeacon/beacon/service/DetectionTracker;", "GetGetInstanceHandler")]
			get {
				if (id_getInstance == IntPtr.Zero)
					id_getInstance = JNIEnv.GetStaticMethodID (class_ref, "getInstance", "()Lorg/altbeacon/beacon/service/DetectionTracker;");
				try {
					// TransferLocalRef hands the local reference returned by getInstance to the
					// wrapper, so it is released rather than left open in the JNI frame.
					return global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.Service.DetectionTracker> (JNIEnv.CallStaticObjectMethod  (class_ref, id_getInstance), JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		static Delegate cb_getLastDetectionTime;
#pragma warning disable 0169
		/// <summary>
		/// Returns the delegate named in the Register attribute of LastDetectionTime. It is built
		/// once and reused, so the runtime can bind it to the Java method when a managed subclass
		/// overrides the property.
		/// </summary>
		static Delegate GetGetLastDetectionTimeHandler ()
		{
			if (cb_getLastDetectionTime == null)
				cb_getLastDetectionTime = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, long>) n_GetLastDetectionTime);
			return cb_getLastDetectionTime;
		}

		static long n_GetLastDetectionTime (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer is used because the receiver reference belongs to the calling Java
			// frame.
			global::AltBeaconOrg.BoundBeacon.Service.DetectionTracker __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.Service.DetectionTracker> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.LastDetectionTime;
		}
#pragma warning restore 0169

		static IntPtr id_getLastDetectionTime;
		public virtual unsafe long LastDetectionTime {
			// Metadata.xml XPath method reference: path="/api/package[@name='org.altbeacon.beacon.service']/class[@name='DetectionTracker']/method[@name='getLastDetectionTime' and count(parameter)=0]"
			[Register ("getLastDetectionTime", "()J", "GetGetLastDetectionTimeHandler")]
			get {
				if (id_getLastDetectionTime == IntPtr.Zero)
					id_getLastDetectionTime = JNIEnv.GetMethodID (class_ref, "getLastDetectionTime", "()J");
				try {
					// An exact DetectionTracker can use a virtual call. A managed subclass needs a
					// nonvirtual call to the Java implementation, because a virtual call would be
					// routed back to the managed override and recurse.
					if (GetType () == ThresholdType)
						return JNIEnv.CallLongMethod (Handle, id_getLastDetectionTime);
					else
						return JNIEnv.CallNonvirtualLongMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getLastDetectionTime", "()J"));
				} finally {
				}
			}
		}

		static Delegate cb_recordDetection;
#pragma warning disable 0169
		static Delegate GetRecordDetectionHandler ()
		{
			if (cb_recordDetection == null)
				cb_recordDetection = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_RecordDetection);
			return cb_recordDetection;
		}

		static void n_RecordDetection (IntPtr jnienv, IntPtr native__this)
		{
			global::AltBeaconOrg.BoundBeacon.Service.DetectionTracker __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.Service.DetectionTracker> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Dispatches through the virtual member, so a managed override of RecordDetection runs
			// when Java calls recordDetection.
			__this.RecordDetection ();
		}
#pragma warning restore 0169

		static IntPtr id_recordDetection;
		// Metadata.xml XPath method reference: path="/api/package[@name='org.altbeacon.beacon.service']/class[@name='DetectionTracker']/method[@name='recordDetection' and count(parameter)=0]"
		[Register ("recordDetection", "()V", "GetRecordDetectionHandler")]
		public virtual unsafe void RecordDetection ()
		{
			if (id_recordDetection == IntPtr.Zero)
				id_recordDetection = JNIEnv.GetMethodID (class_ref, "recordDetection", "()V");
			try {

				// Same split as LastDetectionTime, except that the nonvirtual branch looks up its
				// method ID on every call instead of caching it.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_recordDetection);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "recordDetection", "()V"));
			} finally {
			}
		}

	}
}
