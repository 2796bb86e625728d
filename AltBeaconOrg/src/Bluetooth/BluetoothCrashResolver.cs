/*
 * Exposes the Java BluetoothCrashResolver to managed code through JNI, in two directions. Each
 * managed property or method calls its Java counterpart through a method ID that is looked up on
 * first use and kept in a static field. Each Get…Handler method lazily builds a delegate to an n_
 * method, so Java can call back into a managed subclass that overrides the member. Every call
 * picks virtual or non-virtual dispatch by comparing the runtime type with ThresholdType.
 * IUpdateNotifierInvoker wraps a Java object that implements UpdateNotifier, checks its type when
 * created and holds a global class reference until it is disposed.
 */
using System;
using Android.Runtime;

namespace AltBeaconOrg.Bluetooth
{
	// Metadata.xml XPath class reference: path="/api/package[@name='org.altbeacon.bluetooth']/class[@name='BluetoothCrashResolver']"
	[global::Android.Runtime.Register ("org/altbeacon/bluetooth/BluetoothCrashResolver", DoNotGenerateAcw=true)]
	public partial class BluetoothCrashResolver : global::Java.Lang.Object {
		/// <summary>
		/// Filled in by FindClass on the first lookup and passed by ref, so later reads of
		/// class_ref reuse the same class handle.
		/// </summary>
		internal static IntPtr java_class_handle;
		/// <summary>
		/// Every method ID in this class is resolved against this class, so it must stay the
		/// BluetoothCrashResolver class itself and not a subclass.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("org/altbeacon/bluetooth/BluetoothCrashResolver", ref java_class_handle);
			}
		}

		/// <summary>
		/// Together with ThresholdType, this is used by each member below to tell whether the
		/// instance is exactly this class or a managed subclass.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (BluetoothCrashResolver); }
		}

		/// <summary>
		/// Wraps a Java object that already exists; transfer states whether the wrapper takes over
		/// the JNI reference it is given.
		/// </summary>
		protected BluetoothCrashResolver (IntPtr javaReference, JniHandleOwnership transfer) : 
				base (javaReference, transfer)
		{
		}

		static IntPtr id_ctor_Landroid_content_Context_;

		/// <summary>
		/// Holds the callback delegate once it is built, so later calls to the handler return the
		/// same delegate.
		/// </summary>
		static Delegate cb_getDetectedCrashCount;
#pragma warning disable 0169
		/// <summary>
		/// Named in the Register attribute on DetectedCrashCount; it is used when Java must reach a
		/// managed override of that getter.
		/// </summary>
		static Delegate GetGetDetectedCrashCountHandler ()
		{
			if (cb_getDetectedCrashCount == null)
				cb_getDetectedCrashCount = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetDetectedCrashCount);
			return cb_getDetectedCrashCount;
		}

		/// <summary>
		/// Java enters managed code here, and __this is resolved without taking ownership of
		/// native__this. Reading the virtual property means a managed override, if any, supplies
		/// the value.
		/// </summary>
		static int n_GetDetectedCrashCount (IntPtr jnienv, IntPtr native__this)
		{
			global::AltBeaconOrg.Bluetooth.BluetoothCrashResolver __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.Bluetooth.BluetoothCrashResolver> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.DetectedCrashCount;
		}
#pragma warning restore 0169

		/// <summary>
		/// Stays zero until the getter first looks up the ID, and is then reused for every later
		/// virtual call.
		/// </summary>
		static IntPtr id_getDetectedCrashCount;
		public virtual unsafe int DetectedCrashCount {
			// Metadata.xml XPath method reference: path="/api/package[@name='org.altbeacon.bluetooth']/class[@name='BluetoothCrashResolver']/method[@name='getDetectedCrashCount' and count(parameter)=0]"
			[Register ("getDetectedCrashCount", "()I", "GetGetDetectedCrashCountHandler")]
			get {
				if (id_getDetectedCrashCount == IntPtr.Zero)
					id_getDetectedCrashCount = JNIEnv.GetMethodID (class_ref, "getDetectedCrashCount", "()I");
				try {

					// An exact type match makes a virtual Java call, so any Java override runs. A
					// managed subclass calling the base getter takes the non-virtual path instead,
					// which runs the Java implementation directly. A virtual call there would go
					// back through n_GetDetectedCrashCount into the override and loop. The
					// non-virtual branch looks up its method ID on every call and does not cache
					// it.
					if (((object) this).GetType () == ThresholdType)
						return JNIEnv.CallIntMethod (Handle, id_getDetectedCrashCount);
					else
						return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getDetectedCrashCount", "()I"));
				} finally {
				}
			}
		}

		/// <summary>
		/// Same lazy delegate cache as cb_getDetectedCrashCount, here for the boolean getter.
		/// </summary>
		static Delegate cb_isLastRecoverySucceeded;
#pragma warning disable 0169
		static Delegate GetIsLastRecoverySucceededHandler ()
		{
			if (cb_isLastRecoverySucceeded == null)
				cb_isLastRecoverySucceeded = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsLastRecoverySucceeded);
			return cb_isLastRecoverySucceeded;
		}

		static bool n_IsLastRecoverySucceeded (IntPtr jnienv, IntPtr native__this)
		{
			global::AltBeaconOrg.Bluetooth.BluetoothCrashResolver __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.Bluetooth.BluetoothCrashResolver> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The bool returned here is sent back to Java as the result of
			// isLastRecoverySucceeded.
			return __this.IsLastRecoverySucceeded;
		}
#pragma warning restore 0169

		static IntPtr id_isLastRecoverySucceeded;
		public virtual unsafe bool IsLastRecoverySucceeded {
			// Metadata.xml XPath method reference: path="/api/package[@name='org.altbeacon.bluetooth']/class[@name='BluetoothCrashResolver']/method[@name='isLastRecoverySucceeded' and count(parameter)=0]"
			[Register ("isLastRecoverySucceeded", "()Z", "GetIsLastRecoverySucceededHandler")]
			get {
				// The signature "()Z" names a Java method with no arguments that returns boolean,
				// so the call below uses the Boolean call variants.
				if (id_isLastRecoverySucceeded == IntPtr.Zero)
					id_isLastRecoverySucceeded = JNIEnv.GetMethodID (class_ref, "isLastRecoverySucceeded", "()Z");
				try {

					if (((object) this).GetType () == ThresholdType)
						return JNIEnv.CallBooleanMethod (Handle, id_isLastRecoverySucceeded);
					else
						return JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "isLastRecoverySucceeded", "()Z"));
				} finally {
				}
			}
		}

		/// <summary>
		/// Built once by GetIsRecoveryInProgressHandler and then returned unchanged.
		/// </summary>
		static Delegate cb_isRecoveryInProgress;
#pragma warning disable 0169
		static Delegate GetIsRecoveryInProgressHandler ()
		{
			if (cb_isRecoveryInProgress == null)
				cb_isRecoveryInProgress = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsRecoveryInProgress);
			return cb_isRecoveryInProgress;
		}

		static bool n_IsRecoveryInProgress (IntPtr jnienv, IntPtr native__this)
		{
			global::AltBeaconOrg.Bluetooth.BluetoothCrashResolver __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.Bluetooth.BluetoothCrashResolver> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Reads the possibly overridden managed property, so Java callers see the managed
			// value.
			return __this.IsRecoveryInProgress;
		}
#pragma warning restore 0169

		static IntPtr id_isRecoveryInProgress;
		public virtual unsafe bool IsRecoveryInProgress {
			// Metadata.xml XPath method reference: path="/api/package[@name='org.altbeacon.bluetooth']/class[@name='BluetoothCrashResolver']/method[@name='isRecoveryInProgress' and count(parameter)=0]"
			[Register ("isRecoveryInProgress", "()Z", "GetIsRecoveryInProgressHandler")]
			get {
				if (id_isRecoveryInProgress == IntPtr.Zero)
					id_isRecoveryInProgress = JNIEnv.GetMethodID (class_ref, "isRecoveryInProgress", "()Z");
				try {

					// Same type test as in DetectedCrashCount; the non-virtual branch keeps a
					// managed override from calling itself through Java.
					if (((object) this).GetType () == ThresholdType)
						return JNIEnv.CallBooleanMethod (Handle, id_isRecoveryInProgress);
					else
						return JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "isRecoveryInProgress", "()Z"));
				} finally {
				}
			}
		}

		/// <summary>
		/// Cached delegate that lets Java reach a managed override of
		/// LastBluetoothCrashDetectionTime.
		/// </summary>
		static Delegate cb_getLastBluetoothCrashDetectionTime;
#pragma warning disable 0169
		static Delegate GetGetLastBluetoothCrashDetectionTimeHandler ()
		{
			if (cb_getLastBluetoothCrashDetectionTime == null)
				cb_getLastBluetoothCrashDetectionTime = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, long>) n_GetLastBluetoothCrashDetectionTime);
			return cb_getLastBluetoothCrashDetectionTime;
		}

		static long n_GetLastBluetoothCrashDetectionTime (IntPtr jnienv, IntPtr native__this)
		{
			global::AltBeaconOrg.Bluetooth.BluetoothCrashResolver __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.Bluetooth.BluetoothCrashResolver> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.LastBluetoothCrashDetectionTime;
		}
#pragma warning restore 0169

		static IntPtr id_getLastBluetoothCrashDetectionTime;
		/// <summary>
		/// Returns the Java long unchanged, and the code does no unit conversion.
		/// </summary>
		public virtual unsafe long LastBluetoothCrashDetectionTime {
			// Metadata.xml XPath method reference: path="/api/package[@name='org.altbeacon.bluetooth']/class[@name='BluetoothCrashResolver']/method[@name='getLastBluetoothCrashDetectionTime' and count(parameter)=0]"
			[Register ("getLastBluetoothCrashDetectionTime", "()J", "GetGetLastBluetoothCrashDetectionTimeHandler")]
			get {
				// "()J" is the JNI signature for a method that returns long, which matches
				// CallLongMethod below.
				if (id_getLastBluetoothCrashDetectionTime == IntPtr.Zero)
					id_getLastBluetoothCrashDetectionTime = JNIEnv.GetMethodID (class_ref, "getLastBluetoothCrashDetectionTime", "()J");
				try {

					if (((object) this).GetType () == ThresholdType)
						return JNIEnv.CallLongMethod (Handle, id_getLastBluetoothCrashDetectionTime);
					else
						return JNIEnv.CallNonvirtualLongMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getLastBluetoothCrashDetectionTime", "()J"));
				} finally {
				}
			}
		}

		/// <summary>
		/// Cached delegate for the int getter getRecoveryAttemptCount.
		/// </summary>
		static Delegate cb_getRecoveryAttemptCount;
#pragma warning disable 0169
		static Delegate GetGetRecoveryAttemptCountHandler ()
		{
			if (cb_getRecoveryAttemptCount == null)
				cb_getRecoveryAttemptCount = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetRecoveryAttemptCount);
			return cb_getRecoveryAttemptCount;
		}

		static int n_GetRecoveryAttemptCount (IntPtr jnienv, IntPtr native__this)
		{
			global::AltBeaconOrg.Bluetooth.BluetoothCrashResolver __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.Bluetooth.BluetoothCrashResolver> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Forwards to the managed property, so a subclass override answers Java callers.
			return __this.RecoveryAttemptCount;
		}
#pragma warning restore 0169

		static IntPtr id_getRecoveryAttemptCount;
		public virtual unsafe int RecoveryAttemptCount {
			// Metadata.xml XPath method reference: path="/api/package[@name='org.altbeacon.bluetooth']/class[@name='BluetoothCrashResolver']/method[@name='getRecoveryAttemptCount' and count(parameter)=0]"
			[Register ("getRecoveryAttemptCount", "()I", "GetGetRecoveryAttemptCountHandler")]
			get {
				if (id_getRecoveryAttemptCount == IntPtr.Zero)
					id_getRecoveryAttemptCount = JNIEnv.GetMethodID (class_ref, "getRecoveryAttemptCount", "()I");
				try {

					// Chooses virtual or non-virtual dispatch in the same way as the other
					// getters.
					if (((object) this).GetType () == ThresholdType)
						return JNIEnv.CallIntMethod (Handle, id_getRecoveryAttemptCount);
					else
						return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getRecoveryAttemptCount", "()I"));
				} finally {
				}
			}
		}

		/// <summary>
		/// The Action type fits a Java method with no arguments and no result: only the JNI
		/// environment and the instance pointers are passed.
		/// </summary>
		static Delegate cb_crashDetected;
#pragma warning disable 0169
		static Delegate GetCrashDetectedHandler ()
		{
			if (cb_crashDetected == null)
				cb_crashDetected = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_CrashDetected);
			return cb_crashDetected;
		}

		static void n_CrashDetected (IntPtr jnienv, IntPtr native__this)
		{
			global::AltBeaconOrg.Bluetooth.BluetoothCrashResolver __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.Bluetooth.BluetoothCrashResolver> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Runs the managed CrashDetected, so when Java calls crashDetected on a managed
			// subclass its override runs.
			__this.CrashDetected ();
		}
#pragma warning restore 0169

		static IntPtr id_crashDetected;
		// Metadata.xml XPath method reference: path="/api/package[@name='org.altbeacon.bluetooth']/class[@name='BluetoothCrashResolver']/method[@name='crashDetected' and count(parameter)=0]"
		[Register ("crashDetected", "()V", "GetCrashDetectedHandler")]
		public virtual unsafe void CrashDetected ()
		{
			// Resolved against class_ref on the first call and kept for the virtual path.
			if (id_crashDetected == IntPtr.Zero)
				id_crashDetected = JNIEnv.GetMethodID (class_ref, "crashDetected", "()V");
			try {

				// Void calls use the same split: CallVoidMethod for the exact type, and
				// CallNonvirtualVoidMethod for subclasses, so a base call does not come back into
				// the override.
				if (((object) this).GetType () == ThresholdType)
					JNIEnv.CallVoidMethod (Handle, id_crashDetected);
				else
					JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "crashDetected", "()V"));
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for the deprecated disableDebug callback.
		/// </summary>
		static Delegate cb_disableDebug;
#pragma warning disable 0169
		static Delegate GetDisableDebugHandler ()
		{
			if (cb_disableDebug == null)
				cb_disableDebug = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_DisableDebug);
			return cb_disableDebug;
		}

		static void n_DisableDebug (IntPtr jnienv, IntPtr native__this)
		{
			global::AltBeaconOrg.Bluetooth.BluetoothCrashResolver __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.Bluetooth.BluetoothCrashResolver> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.DisableDebug ();
		}
#pragma warning restore 0169

		static IntPtr id_disableDebug;
		// Metadata.xml XPath method reference: path="/api/package[@name='org.altbeacon.bluetooth']/class[@name='BluetoothCrashResolver']/method[@name='disableDebug' and count(parameter)=0]"
		[Obsolete ("deprecated")]
		[Register ("disableDebug", "()V", "GetDisableDebugHandler")]
		public virtual unsafe void DisableDebug ()
		{
			// The Obsolete attribute only raises a warning when this is compiled in; the Java
			// method is still looked up and called.
			if (id_disableDebug == IntPtr.Zero)
				id_disableDebug = JNIEnv.GetMethodID (class_ref, "disableDebug", "()V");
			try {

				if (((object) this).GetType () == ThresholdType)
					JNIEnv.CallVoidMethod (Handle, id_disableDebug);
				else
					JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "disableDebug", "()V"));
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for the deprecated enableDebug callback.
		/// </summary>
		static Delegate cb_enableDebug;
#pragma warning disable 0169
		static Delegate GetEnableDebugHandler ()
		{
			if (cb_enableDebug == null)
				cb_enableDebug = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_EnableDebug);
			return cb_enableDebug;
		}

		static void n_EnableDebug (IntPtr jnienv, IntPtr native__this)
		{
			global::AltBeaconOrg.Bluetooth.BluetoothCrashResolver __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.Bluetooth.BluetoothCrashResolver> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Java calls to enableDebug on a managed subclass come through here to the managed
			// method.
			__this.EnableDebug ();
		}
#pragma warning restore 0169

		static IntPtr id_enableDebug;
		// Metadata.xml XPath method reference: path="/api/package[@name='org.altbeacon.bluetooth']/class[@name='BluetoothCrashResolver']/method[@name='enableDebug' and count(parameter)=0]"
		[Obsolete ("deprecated")]
		[Register ("enableDebug", "()V", "GetEnableDebugHandler")]
		public virtual unsafe void EnableDebug ()
		{
			if (id_enableDebug == IntPtr.Zero)
				id_enableDebug = JNIEnv.GetMethodID (class_ref, "enableDebug", "()V");
			try {

				if (((object) this).GetType () == ThresholdType)
					JNIEnv.CallVoidMethod (Handle, id_enableDebug);
				else
					JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "enableDebug", "()V"));
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for forceFlush.
		/// </summary>
		static Delegate cb_forceFlush;
#pragma warning disable 0169
		static Delegate GetForceFlushHandler ()
		{
			if (cb_forceFlush == null)
				cb_forceFlush = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_ForceFlush);
			return cb_forceFlush;
		}

		static void n_ForceFlush (IntPtr jnienv, IntPtr native__this)
		{
			global::AltBeaconOrg.Bluetooth.BluetoothCrashResolver __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.Bluetooth.BluetoothCrashResolver> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.ForceFlush ();
		}
#pragma warning restore 0169

		static IntPtr id_forceFlush;
		// Metadata.xml XPath method reference: path="/api/package[@name='org.altbeacon.bluetooth']/class[@name='BluetoothCrashResolver']/method[@name='forceFlush' and count(parameter)=0]"
		[Register ("forceFlush", "()V", "GetForceFlushHandler")]
		public virtual unsafe void ForceFlush ()
		{
			// Lazy lookup of the ID for forceFlush, which takes no arguments and returns void.
			if (id_forceFlush == IntPtr.Zero)
				id_forceFlush = JNIEnv.GetMethodID (class_ref, "forceFlush", "()V");
			try {

				if (((object) this).GetType () == ThresholdType)
					JNIEnv.CallVoidMethod (Handle, id_forceFlush);
				else
					JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "forceFlush", "()V"));
			} finally {
			}
		}

		/// <summary>
		/// This callback takes two object arguments, so the Action has four IntPtr parameters: the
		/// environment, the instance and one handle for each argument.
		/// </summary>
		static Delegate cb_notifyScannedDevice_Landroid_bluetooth_BluetoothDevice_Landroid_bluetooth_BluetoothAdapter_LeScanCallback_;
#pragma warning disable 0169
		static Delegate GetNotifyScannedDevice_Landroid_bluetooth_BluetoothDevice_Landroid_bluetooth_BluetoothAdapter_LeScanCallback_Handler ()
		{
			if (cb_notifyScannedDevice_Landroid_bluetooth_BluetoothDevice_Landroid_bluetooth_BluetoothAdapter_LeScanCallback_ == null)
				cb_notifyScannedDevice_Landroid_bluetooth_BluetoothDevice_Landroid_bluetooth_BluetoothAdapter_LeScanCallback_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_NotifyScannedDevice_Landroid_bluetooth_BluetoothDevice_Landroid_bluetooth_BluetoothAdapter_LeScanCallback_);
			return cb_notifyScannedDevice_Landroid_bluetooth_BluetoothDevice_Landroid_bluetooth_BluetoothAdapter_LeScanCallback_;
		}

		static void n_NotifyScannedDevice_Landroid_bluetooth_BluetoothDevice_Landroid_bluetooth_BluetoothAdapter_LeScanCallback_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::AltBeaconOrg.Bluetooth.BluetoothCrashResolver __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.Bluetooth.BluetoothCrashResolver> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Each argument handle becomes its managed wrapper without taking ownership, since the
			// reference still belongs to Java for the length of this call.
			global::Android.Bluetooth.BluetoothDevice p0 = global::Java.Lang.Object.GetObject<global::Android.Bluetooth.BluetoothDevice> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Android.Bluetooth.BluetoothAdapter.ILeScanCallback p1 = global::Java.Lang.Object.GetObject<global::Android.Bluetooth.BluetoothAdapter.ILeScanCallback> (native_p1, JniHandleOwnership.DoNotTransfer);
			// Passes the converted device and scan callback, in the same order, to the managed
			// NotifyScannedDevice.
			__this.NotifyScannedDevice (p0, p1);
		}
#pragma warning restore 0169

		/// <summary>
		/// Holds the method ID for notifyScannedDevice once it has been resolved.
		/// </summary>
		static IntPtr id_notifyScannedDevice_Landroid_bluetooth_BluetoothDevice_Landroid_bluetooth_BluetoothAdapter_LeScanCallback_;

		/// <summary>
		/// Cached delegate for setUpdateNotifier, which takes one object argument.
		/// </summary>
		static Delegate cb_setUpdateNotifier_Lorg_altbeacon_bluetooth_BluetoothCrashResolver_UpdateNotifier_;
#pragma warning disable 0169
		static Delegate GetSetUpdateNotifier_Lorg_altbeacon_bluetooth_BluetoothCrashResolver_UpdateNotifier_Handler ()
		{
			if (cb_setUpdateNotifier_Lorg_altbeacon_bluetooth_BluetoothCrashResolver_UpdateNotifier_ == null)
				cb_setUpdateNotifier_Lorg_altbeacon_bluetooth_BluetoothCrashResolver_UpdateNotifier_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetUpdateNotifier_Lorg_altbeacon_bluetooth_BluetoothCrashResolver_UpdateNotifier_);
			return cb_setUpdateNotifier_Lorg_altbeacon_bluetooth_BluetoothCrashResolver_UpdateNotifier_;
		}

		static void n_SetUpdateNotifier_Lorg_altbeacon_bluetooth_BluetoothCrashResolver_UpdateNotifier_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::AltBeaconOrg.Bluetooth.BluetoothCrashResolver __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.Bluetooth.BluetoothCrashResolver> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The handle is turned into an IUpdateNotifier. When the Java object has no managed
			// wrapper yet, the invoker named in the interface's Register attribute can supply one.
			global::AltBeaconOrg.Bluetooth.BluetoothCrashResolver.IUpdateNotifier p0 = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.Bluetooth.BluetoothCrashResolver.IUpdateNotifier> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetUpdateNotifier (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Holds the method ID for setUpdateNotifier once it has been resolved.
		/// </summary>
		static IntPtr id_setUpdateNotifier_Lorg_altbeacon_bluetooth_BluetoothCrashResolver_UpdateNotifier_;

		/// <summary>
		/// Cached delegate for start.
		/// </summary>
		static Delegate cb_start;
#pragma warning disable 0169
		static Delegate GetStartHandler ()
		{
			if (cb_start == null)
				cb_start = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Start);
			return cb_start;
		}

		static void n_Start (IntPtr jnienv, IntPtr native__this)
		{
			global::AltBeaconOrg.Bluetooth.BluetoothCrashResolver __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.Bluetooth.BluetoothCrashResolver> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Runs the managed Start, so a subclass override handles Java's call to start.
			__this.Start ();
		}
#pragma warning restore 0169

		static IntPtr id_start;
		// Metadata.xml XPath method reference: path="/api/package[@name='org.altbeacon.bluetooth']/class[@name='BluetoothCrashResolver']/method[@name='start' and count(parameter)=0]"
		[Register ("start", "()V", "GetStartHandler")]
		public virtual unsafe void Start ()
		{
			// Looked up the first time Start is called, then reused.
			if (id_start == IntPtr.Zero)
				id_start = JNIEnv.GetMethodID (class_ref, "start", "()V");
			try {

				if (((object) this).GetType () == ThresholdType)
					JNIEnv.CallVoidMethod (Handle, id_start);
				else
					JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "start", "()V"));
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for stop.
		/// </summary>
		static Delegate cb_stop;
#pragma warning disable 0169
		static Delegate GetStopHandler ()
		{
			if (cb_stop == null)
				cb_stop = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Stop);
			return cb_stop;
		}

		static void n_Stop (IntPtr jnienv, IntPtr native__this)
		{
			global::AltBeaconOrg.Bluetooth.BluetoothCrashResolver __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.Bluetooth.BluetoothCrashResolver> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Runs the managed Stop, so a subclass override handles Java's call to stop.
			__this.Stop ();
		}
#pragma warning restore 0169

		static IntPtr id_stop;
		// Metadata.xml XPath method reference: path="/api/package[@name='org.altbeacon.bluetooth']/class[@name='BluetoothCrashResolver']/method[@name='stop' and count(parameter)=0]"
		[Register ("stop", "()V", "GetStopHandler")]
		public virtual unsafe void Stop ()
		{
			if (id_stop == IntPtr.Zero)
				id_stop = JNIEnv.GetMethodID (class_ref, "stop", "()V");
			try {

				// Same dispatch choice as Start: non-virtual for subclasses, so their base call
				// reaches Java's stop.
				if (((object) this).GetType () == ThresholdType)
					JNIEnv.CallVoidMethod (Handle, id_stop);
				else
					JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "stop", "()V"));
			} finally {
			}
		}

		/// <summary>
		/// Lets managed code call DataUpdated on any Java object that implements UpdateNotifier,
		/// and is the type the interface's Register attribute points to.
		/// </summary>
		[global::Android.Runtime.Register ("org/altbeacon/bluetooth/BluetoothCrashResolver$UpdateNotifier", DoNotGenerateAcw=true)]
		internal class IUpdateNotifierInvoker : global::Java.Lang.Object, global::AltBeaconOrg.Bluetooth.BluetoothCrashResolver.IUpdateNotifier {
			/// <summary>
			/// A per-instance global reference to the wrapped object's own runtime class, not to
			/// the interface.
			/// </summary>
			IntPtr class_ref;

			/// <summary>
			/// The interface class, resolved once when the type is initialised, and used only by
			/// Validate for the instance check.
			/// </summary>
			static IntPtr java_class_ref = JNIEnv.FindClass ("org/altbeacon/bluetooth/BluetoothCrashResolver$UpdateNotifier");

			/// <summary>
			/// Validate runs before the base constructor, so a handle of the wrong type throws
			/// before any wrapper is built.
			/// </summary>
			public IUpdateNotifierInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				// GetObjectClass returns a local reference that is only valid in the current JNI
				// frame. It is promoted to a global reference so it outlives the frame, and the
				// local one is then freed.
				IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
				class_ref = JNIEnv.NewGlobalRef (local_ref);
				JNIEnv.DeleteLocalRef (local_ref);
			}

			/// <summary>
			/// Hides the inherited GetObject and returns the result typed as the interface.
			/// </summary>
			public static new global::AltBeaconOrg.Bluetooth.BluetoothCrashResolver.IUpdateNotifier GetObject (IntPtr handle, JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<global::AltBeaconOrg.Bluetooth.BluetoothCrashResolver.IUpdateNotifier> (handle, transfer);
			}

			static IntPtr Validate (IntPtr handle)
			{
				// The check uses the interface class, so any Java class that implements
				// UpdateNotifier passes. Any other class raises InvalidCastException, with its
				// Java class name in the message.
				if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.", 
							JNIEnv.GetClassNameFromInstance (handle), "org.altbeacon.bluetooth.BluetoothCrashResolver.UpdateNotifier"));
				return handle;
			}

			protected override void Dispose (bool disposing)
			{
				// Frees the global class reference once, and zeroing it keeps a second Dispose
				// from deleting it again.
				if (class_ref != IntPtr.Zero)
					JNIEnv.DeleteGlobalRef (class_ref);
				class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			/// <summary>
			/// Returns the object's concrete class rather than the interface, because method IDs
			/// for this instance are resolved against it.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (IUpdateNotifierInvoker); }
			}

			/// <summary>
			/// Cached delegate that lets Java call dataUpdated on a managed implementation through
			/// this invoker type.
			/// </summary>
			static Delegate cb_dataUpdated;
#pragma warning disable 0169
			static Delegate GetDataUpdatedHandler ()
			{
				if (cb_dataUpdated == null)
					cb_dataUpdated = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_DataUpdated);
				return cb_dataUpdated;
			}

			static void n_DataUpdated (IntPtr jnienv, IntPtr native__this)
			{
				// Resolves the target as the interface and calls DataUpdated on whatever managed
				// object implements it.
				global::AltBeaconOrg.Bluetooth.BluetoothCrashResolver.IUpdateNotifier __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.Bluetooth.BluetoothCrashResolver.IUpdateNotifier> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				__this.DataUpdated ();
			}
#pragma warning restore 0169

			/// <summary>
			/// An instance field, not static: each wrapped object may have a different concrete
			/// class, so an ID resolved for one class cannot be reused for another.
			/// </summary>
			IntPtr id_dataUpdated;
			public unsafe void DataUpdated ()
			{
				// Resolved against the object's own class. There is no non-virtual branch, so the
				// call always dispatches to the Java implementation of dataUpdated.
				if (id_dataUpdated == IntPtr.Zero)
					id_dataUpdated = JNIEnv.GetMethodID (class_ref, "dataUpdated", "()V");
				JNIEnv.CallVoidMethod (Handle, id_dataUpdated);
			}

		}
	}
}
