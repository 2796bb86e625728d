/*
 * Lets C# code use a Java abstract scanner class: read and write its protected Java fields, call
 * its Java methods, and subclass it so Java calls reach managed overrides. Each field property
 * looks up a JNI field ID once, keeps it in a static, and reads or writes that field on the Java
 * object behind Handle, so no managed copy of the state exists. Method wrappers cache method IDs
 * the same way and pick a virtual or nonvirtual JNI call by comparing the runtime type with
 * ThresholdType. In the other direction, each Get...Handler builds and caches a delegate around a
 * static n_ method that maps the Java `this` back to its managed peer and calls the matching
 * virtual or abstract member. The class reference and all cached IDs are static, so every instance
 * shares them.
 */
using System;
using Android.Runtime;

namespace AltBeaconOrg.BoundBeacon.Service.Scanner
{

	// Metadata.xml XPath class reference: path="/api/package[@name='org.altbeacon.beacon.service.scanner']/class[@name='CycledLeScanner']"
	[global::Android.Runtime.Register ("org/altbeacon/beacon/service/scanner/CycledLeScanner", DoNotGenerateAcw=true)]
	public abstract partial class CycledLeScanner : global::Java.Lang.Object {
		/// <summary>
		/// Cached JNI field ID for the boolean field; IntPtr.Zero means it has not been looked up
		/// yet. The ID depends only on the class, so one lookup serves every instance.
		/// </summary>
		static IntPtr mBackgroundFlag_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='org.altbeacon.beacon.service.scanner']/class[@name='CycledLeScanner']/field[@name='mBackgroundFlag']"
		[Register ("mBackgroundFlag")]
		protected bool MBackgroundFlag {
			// Looks up the field ID on first use with the JNI signature "Z" (boolean), then reads
			// the live value from the Java object. Two threads racing on the first lookup both
			// store the same ID.
			get {
				if (mBackgroundFlag_jfieldId == IntPtr.Zero)
					mBackgroundFlag_jfieldId = JNIEnv.GetFieldID (class_ref, "mBackgroundFlag", "Z");
				return JNIEnv.GetBooleanField (Handle, mBackgroundFlag_jfieldId);
			}
			// Writes directly into the Java field, so Java code that reads mBackgroundFlag sees
			// the new value at once, with no managed copy to keep in sync.
			set {
				if (mBackgroundFlag_jfieldId == IntPtr.Zero)
					mBackgroundFlag_jfieldId = JNIEnv.GetFieldID (class_ref, "mBackgroundFlag", "Z");
				try {

					JNIEnv.SetField (Handle, mBackgroundFlag_jfieldId, value);
				} finally {
				}
			}
		}

		/// <summary>
		/// Cached field ID for the long field; "J" is the JNI signature for a 64-bit long, which
		/// matches C# long exactly, so no conversion happens on get or set.
		/// </summary>
		static IntPtr mBetweenScanPeriod_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='org.altbeacon.beacon.service.scanner']/class[@name='CycledLeScanner']/field[@name='mBetweenScanPeriod']"
		[Register ("mBetweenScanPeriod")]
		protected long MBetweenScanPeriod {
			get {
				if (mBetweenScanPeriod_jfieldId == IntPtr.Zero)
					mBetweenScanPeriod_jfieldId = JNIEnv.GetFieldID (class_ref, "mBetweenScanPeriod", "J");
				return JNIEnv.GetLongField (Handle, mBetweenScanPeriod_jfieldId);
			}
			set {
				if (mBetweenScanPeriod_jfieldId == IntPtr.Zero)
					mBetweenScanPeriod_jfieldId = JNIEnv.GetFieldID (class_ref, "mBetweenScanPeriod", "J");
				try {

					JNIEnv.SetField (Handle, mBetweenScanPeriod_jfieldId, value);
				} finally {
				}
			}
		}

		/// <summary>
		/// Cached field ID for the object-typed field. Its signature names the Java class, so the
		/// lookup fails if the Java field's declared type differs.
		/// </summary>
		static IntPtr mBluetoothCrashResolver_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='org.altbeacon.beacon.service.scanner']/class[@name='CycledLeScanner']/field[@name='mBluetoothCrashResolver']"
		[Register ("mBluetoothCrashResolver")]
		protected global::AltBeaconOrg.Bluetooth.BluetoothCrashResolver MBluetoothCrashResolver {
			get {
				if (mBluetoothCrashResolver_jfieldId == IntPtr.Zero)
					mBluetoothCrashResolver_jfieldId = JNIEnv.GetFieldID (class_ref, "mBluetoothCrashResolver", "Lorg/altbeacon/bluetooth/BluetoothCrashResolver;");
				// GetObjectField returns a JNI local reference that must be released.
				IntPtr __ret = JNIEnv.GetObjectField (Handle, mBluetoothCrashResolver_jfieldId);
				// TransferLocalRef hands that local reference to the wrapper, which takes care of
				// it, so repeated reads do not pile up local references in the current JNI frame.
				return global::Java.Lang.Object.GetObject<global::AltBeaconOrg.Bluetooth.BluetoothCrashResolver> (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (mBluetoothCrashResolver_jfieldId == IntPtr.Zero)
					mBluetoothCrashResolver_jfieldId = JNIEnv.GetFieldID (class_ref, "mBluetoothCrashResolver", "Lorg/altbeacon/bluetooth/BluetoothCrashResolver;");
				// Makes a local JNI reference for the managed value so it can be passed to
				// SetField.
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {

					JNIEnv.SetField (Handle, mBluetoothCrashResolver_jfieldId, native_value);
				} finally {
					// The Java field now holds the object itself, so the temporary local reference
					// is released in finally, even if SetField throws. This keeps the
					// local-reference count from growing on repeated sets.
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Cached field ID for the Context field. Reads and writes follow the same local-reference
		/// handling as the crash-resolver field above.
		/// </summary>
		static IntPtr mContext_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='org.altbeacon.beacon.service.scanner']/class[@name='CycledLeScanner']/field[@name='mContext']"
		[Register ("mContext")]
		protected global::Android.Content.Context MContext {
			get {
				if (mContext_jfieldId == IntPtr.Zero)
					mContext_jfieldId = JNIEnv.GetFieldID (class_ref, "mContext", "Landroid/content/Context;");
				IntPtr __ret = JNIEnv.GetObjectField (Handle, mContext_jfieldId);
				return global::Java.Lang.Object.GetObject<global::Android.Content.Context> (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (mContext_jfieldId == IntPtr.Zero)
					mContext_jfieldId = JNIEnv.GetFieldID (class_ref, "mContext", "Landroid/content/Context;");
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {

					JNIEnv.SetField (Handle, mContext_jfieldId, native_value);
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Cached field ID for the callback field. The Java field type is the callback interface,
		/// and GetObject wraps whatever Java object it holds in the managed interface type.
		/// </summary>
		static IntPtr mCycledLeScanCallback_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='org.altbeacon.beacon.service.scanner']/class[@name='CycledLeScanner']/field[@name='mCycledLeScanCallback']"
		[Register ("mCycledLeScanCallback")]
		protected global::AltBeaconOrg.BoundBeacon.Service.Scanner.ICycledLeScanCallback MCycledLeScanCallback {
			get {
				if (mCycledLeScanCallback_jfieldId == IntPtr.Zero)
					mCycledLeScanCallback_jfieldId = JNIEnv.GetFieldID (class_ref, "mCycledLeScanCallback", "Lorg/altbeacon/beacon/service/scanner/CycledLeScanCallback;");
				IntPtr __ret = JNIEnv.GetObjectField (Handle, mCycledLeScanCallback_jfieldId);
				return global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.Service.Scanner.ICycledLeScanCallback> (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (mCycledLeScanCallback_jfieldId == IntPtr.Zero)
					mCycledLeScanCallback_jfieldId = JNIEnv.GetFieldID (class_ref, "mCycledLeScanCallback", "Lorg/altbeacon/beacon/service/scanner/CycledLeScanCallback;");
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {

					JNIEnv.SetField (Handle, mCycledLeScanCallback_jfieldId, native_value);
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Cached field ID for the Handler field. Same get and set pattern as the other object
		/// fields.
		/// </summary>
		static IntPtr mHandler_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='org.altbeacon.beacon.service.scanner']/class[@name='CycledLeScanner']/field[@name='mHandler']"
		[Register ("mHandler")]
		protected global::Android.OS.Handler MHandler {
			get {
				if (mHandler_jfieldId == IntPtr.Zero)
					mHandler_jfieldId = JNIEnv.GetFieldID (class_ref, "mHandler", "Landroid/os/Handler;");
				IntPtr __ret = JNIEnv.GetObjectField (Handle, mHandler_jfieldId);
				return global::Java.Lang.Object.GetObject<global::Android.OS.Handler> (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (mHandler_jfieldId == IntPtr.Zero)
					mHandler_jfieldId = JNIEnv.GetFieldID (class_ref, "mHandler", "Landroid/os/Handler;");
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {

					JNIEnv.SetField (Handle, mHandler_jfieldId, native_value);
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Cached field ID for the long next-cycle start value, read and written as a raw Java
		/// long.
		/// </summary>
		static IntPtr mNextScanCycleStartTime_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='org.altbeacon.beacon.service.scanner']/class[@name='CycledLeScanner']/field[@name='mNextScanCycleStartTime']"
		[Register ("mNextScanCycleStartTime")]
		protected long MNextScanCycleStartTime {
			get {
				if (mNextScanCycleStartTime_jfieldId == IntPtr.Zero)
					mNextScanCycleStartTime_jfieldId = JNIEnv.GetFieldID (class_ref, "mNextScanCycleStartTime", "J");
				return JNIEnv.GetLongField (Handle, mNextScanCycleStartTime_jfieldId);
			}
			set {
				if (mNextScanCycleStartTime_jfieldId == IntPtr.Zero)
					mNextScanCycleStartTime_jfieldId = JNIEnv.GetFieldID (class_ref, "mNextScanCycleStartTime", "J");
				try {

					JNIEnv.SetField (Handle, mNextScanCycleStartTime_jfieldId, value);
				} finally {
				}
			}
		}

		/// <summary>
		/// Cached field ID for the boolean restart flag.
		/// </summary>
		static IntPtr mRestartNeeded_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='org.altbeacon.beacon.service.scanner']/class[@name='CycledLeScanner']/field[@name='mRestartNeeded']"
		[Register ("mRestartNeeded")]
		protected bool MRestartNeeded {
			get {
				if (mRestartNeeded_jfieldId == IntPtr.Zero)
					mRestartNeeded_jfieldId = JNIEnv.GetFieldID (class_ref, "mRestartNeeded", "Z");
				return JNIEnv.GetBooleanField (Handle, mRestartNeeded_jfieldId);
			}
			set {
				if (mRestartNeeded_jfieldId == IntPtr.Zero)
					mRestartNeeded_jfieldId = JNIEnv.GetFieldID (class_ref, "mRestartNeeded", "Z");
				try {

					JNIEnv.SetField (Handle, mRestartNeeded_jfieldId, value);
				} finally {
				}
			}
		}

		/// <summary>
		/// Cached field ID for the boolean paused flag.
		/// </summary>
		static IntPtr mScanningPaused_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='org.altbeacon.beacon.service.scanner']/class[@name='CycledLeScanner']/field[@name='mScanningPaused']"
		[Register ("mScanningPaused")]
		protected bool MScanningPaused {
			get {
				if (mScanningPaused_jfieldId == IntPtr.Zero)
					mScanningPaused_jfieldId = JNIEnv.GetFieldID (class_ref, "mScanningPaused", "Z");
				return JNIEnv.GetBooleanField (Handle, mScanningPaused_jfieldId);
			}
			set {
				if (mScanningPaused_jfieldId == IntPtr.Zero)
					mScanningPaused_jfieldId = JNIEnv.GetFieldID (class_ref, "mScanningPaused", "Z");
				try {

					JNIEnv.SetField (Handle, mScanningPaused_jfieldId, value);
				} finally {
				}
			}
		}
		/// <summary>
		/// Holds the Java class reference once FindClass has filled it. It is shared by every field
		/// and method lookup in this class.
		/// </summary>
		internal static IntPtr java_class_handle;
		/// <summary>
		/// Resolves the Java class by its JNI name the first time and stores it in
		/// java_class_handle through the ref parameter. Later calls reuse that handle, so every
		/// GetFieldID and GetMethodID above depends on this name matching the Java class.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("org/altbeacon/beacon/service/scanner/CycledLeScanner", ref java_class_handle);
			}
		}

		/// <summary>
		/// The Java class that nonvirtual calls target when a managed subclass calls a base member.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// Compared against GetType() in each method wrapper to decide whether the instance is
		/// exactly this managed type or a subclass.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return typeof (CycledLeScanner); }
		}

		/// <summary>
		/// Wraps an existing Java object given by its JNI handle. The transfer argument tells the
		/// wrapper whether it takes over that reference or must leave it alone.
		/// </summary>
		protected CycledLeScanner (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		static IntPtr id_ctor_Landroid_content_Context_JJZLorg_altbeacon_beacon_service_scanner_CycledLeScanCallback_Lorg_altbeacon_bluetooth_BluetoothCrashResolver_;

		/// <summary>
		/// Cached delegate for the Java-to-managed getBluetoothAdapter bridge. Holding it in a
		/// static field keeps it reachable while native code can still call it.
		/// </summary>
		static Delegate cb_getBluetoothAdapter;
#pragma warning disable 0169
		/// <summary>
		/// Found by name through the third argument of the Register attribute on BluetoothAdapter.
		/// It creates the delegate only once. JNINativeWrapper.CreateDelegate wraps
		/// n_GetBluetoothAdapter so that managed exceptions are handled at the JNI boundary.
		/// Warning 0169 is suppressed because nothing in C# calls these members directly.
		/// </summary>
		static Delegate GetGetBluetoothAdapterHandler ()
		{
			if (cb_getBluetoothAdapter == null)
				cb_getBluetoothAdapter = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetBluetoothAdapter);
			return cb_getBluetoothAdapter;
		}

		/// <summary>
		/// Runs when Java calls getBluetoothAdapter on an object with a managed peer, and routes
		/// the call to the virtual managed property.
		/// </summary>
		static IntPtr n_GetBluetoothAdapter (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer is used because the JNI caller owns native__this. The wrapper only
			// borrows it to find the managed peer.
			global::AltBeaconOrg.BoundBeacon.Service.Scanner.CycledLeScanner __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.Service.Scanner.CycledLeScanner> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Returns a new local reference, which Java receives as the method result.
			return JNIEnv.ToLocalJniHandle (__this.BluetoothAdapter);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for the virtual Java call path.
		/// </summary>
		static IntPtr id_getBluetoothAdapter;
		/// <summary>
		/// A managed subclass can override this getter. Java callers then get the override's result
		/// through n_GetBluetoothAdapter.
		/// </summary>
		protected virtual unsafe global::Android.Bluetooth.BluetoothAdapter BluetoothAdapter {
			// Metadata.xml XPath method reference: path="/api/package[@name='org.altbeacon.beacon.service.scanner']/class[@name='CycledLeScanner']/method[@name='getBluetoothAdapter' and count(parameter)=0]"
			[Register ("getBluetoothAdapter", "()Landroid/bluetooth/BluetoothAdapter;", "GetGetBluetoothAdapterHandler")]
			get {
				if (id_getBluetoothAdapter == IntPtr.Zero)
					id_getBluetoothAdapter = JNIEnv.GetMethodID (class_ref, "getBluetoothAdapter", "()Landroid/bluetooth/BluetoothAdapter;");
				try {

					// If the runtime type equals ThresholdType, the call goes through normal Java
					// virtual dispatch. Otherwise a managed subclass is calling the base getter,
					// and a virtual call would land back in the managed override and recurse. The
					// nonvirtual call runs the Java class's own implementation instead. That
					// branch looks up the method ID on every call rather than caching it.
					if (GetType () == ThresholdType)
						return global::Java.Lang.Object.GetObject<global::Android.Bluetooth.BluetoothAdapter> (JNIEnv.CallObjectMethod  (Handle, id_getBluetoothAdapter), JniHandleOwnership.TransferLocalRef);
					else
						return global::Java.Lang.Object.GetObject<global::Android.Bluetooth.BluetoothAdapter> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getBluetoothAdapter", "()Landroid/bluetooth/BluetoothAdapter;")), JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		/// <summary>
		/// Cached delegate for the getWakeUpOperation bridge. It follows the same pattern as the
		/// Bluetooth adapter getter.
		/// </summary>
		static Delegate cb_getWakeUpOperation;
#pragma warning disable 0169
		static Delegate GetGetWakeUpOperationHandler ()
		{
			if (cb_getWakeUpOperation == null)
				cb_getWakeUpOperation = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetWakeUpOperation);
			return cb_getWakeUpOperation;
		}

		/// <summary>
		/// Maps the Java caller back to its managed peer and returns the managed WakeUpOperation
		/// value as a new local reference.
		/// </summary>
		static IntPtr n_GetWakeUpOperation (IntPtr jnienv, IntPtr native__this)
		{
			global::AltBeaconOrg.BoundBeacon.Service.Scanner.CycledLeScanner __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.Service.Scanner.CycledLeScanner> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.WakeUpOperation);
		}
#pragma warning restore 0169

		static IntPtr id_getWakeUpOperation;
		protected virtual unsafe global::Android.App.PendingIntent WakeUpOperation {
			// Metadata.xml XPath method reference: path="/api/package[@name='org.altbeacon.beacon.service.scanner']/class[@name='CycledLeScanner']/method[@name='getWakeUpOperation' and count(parameter)=0]"
			[Register ("getWakeUpOperation", "()Landroid/app/PendingIntent;", "GetGetWakeUpOperationHandler")]
			get {
				if (id_getWakeUpOperation == IntPtr.Zero)
					id_getWakeUpOperation = JNIEnv.GetMethodID (class_ref, "getWakeUpOperation", "()Landroid/app/PendingIntent;");
				try {

					// Same virtual-versus-nonvirtual choice as BluetoothAdapter: nonvirtual when a
					// subclass calls the base getter, so the call does not recurse into its own
					// override.
					if (GetType () == ThresholdType)
						return global::Java.Lang.Object.GetObject<global::Android.App.PendingIntent> (JNIEnv.CallObjectMethod  (Handle, id_getWakeUpOperation), JniHandleOwnership.TransferLocalRef);
					else
						return global::Java.Lang.Object.GetObject<global::Android.App.PendingIntent> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getWakeUpOperation", "()Landroid/app/PendingIntent;")), JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		/// <summary>
		/// Cached delegate for the cancelWakeUpAlarm bridge. It has no return value, so it is an
		/// Action rather than a Func.
		/// </summary>
		static Delegate cb_cancelWakeUpAlarm;
#pragma warning disable 0169
		static Delegate GetCancelWakeUpAlarmHandler ()
		{
			if (cb_cancelWakeUpAlarm == null)
				cb_cancelWakeUpAlarm = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_CancelWakeUpAlarm);
			return cb_cancelWakeUpAlarm;
		}

		/// <summary>
		/// Java calls to cancelWakeUpAlarm on a managed-backed instance end up in the managed
		/// virtual CancelWakeUpAlarm.
		/// </summary>
		static void n_CancelWakeUpAlarm (IntPtr jnienv, IntPtr native__this)
		{
			global::AltBeaconOrg.BoundBeacon.Service.Scanner.CycledLeScanner __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.Service.Scanner.CycledLeScanner> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.CancelWakeUpAlarm ();
		}
#pragma warning restore 0169

		static IntPtr id_cancelWakeUpAlarm;
		// Metadata.xml XPath method reference: path="/api/package[@name='org.altbeacon.beacon.service.scanner']/class[@name='CycledLeScanner']/method[@name='cancelWakeUpAlarm' and count(parameter)=0]"
		[Register ("cancelWakeUpAlarm", "()V", "GetCancelWakeUpAlarmHandler")]
		protected virtual unsafe void CancelWakeUpAlarm ()
		{
			if (id_cancelWakeUpAlarm == IntPtr.Zero)
				id_cancelWakeUpAlarm = JNIEnv.GetMethodID (class_ref, "cancelWakeUpAlarm", "()V");
			try {

				// A virtual call when the type matches exactly. Otherwise it is nonvirtual, so a
				// subclass's base.CancelWakeUpAlarm() runs the Java body instead of looping back
				// into itself.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_cancelWakeUpAlarm);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "cancelWakeUpAlarm", "()V"));
			} finally {
			}
		}

		static IntPtr id_createScanner_Landroid_content_Context_JJZLorg_altbeacon_beacon_service_scanner_CycledLeScanCallback_Lorg_altbeacon_bluetooth_BluetoothCrashResolver_;

		/// <summary>
		/// Cached delegate for deferScanIfNeeded. The abstract method has no Java body here, so
		/// every Java call to it on a managed subclass comes through this bridge.
		/// </summary>
		static Delegate cb_deferScanIfNeeded;
#pragma warning disable 0169
		static Delegate GetDeferScanIfNeededHandler ()
		{
			if (cb_deferScanIfNeeded == null)
				cb_deferScanIfNeeded = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_DeferScanIfNeeded);
			return cb_deferScanIfNeeded;
		}

		/// <summary>
		/// The bool result passes straight back to Java as the JNI boolean return value of the
		/// "()Z" method.
		/// </summary>
		static bool n_DeferScanIfNeeded (IntPtr jnienv, IntPtr native__this)
		{
			global::AltBeaconOrg.BoundBeacon.Service.Scanner.CycledLeScanner __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.Service.Scanner.CycledLeScanner> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.DeferScanIfNeeded ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached delegate for the abstract finishScan. A managed subclass must implement
		/// FinishScan for Java calls to have a target.
		/// </summary>
		static Delegate cb_finishScan;
#pragma warning disable 0169
		static Delegate GetFinishScanHandler ()
		{
			if (cb_finishScan == null)
				cb_finishScan = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_FinishScan);
			return cb_finishScan;
		}

		/// <summary>
		/// Forwards the Java call to the managed FinishScan of the peer found from native__this.
		/// </summary>
		static void n_FinishScan (IntPtr jnienv, IntPtr native__this)
		{
			global::AltBeaconOrg.BoundBeacon.Service.Scanner.CycledLeScanner __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.Service.Scanner.CycledLeScanner> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.FinishScan ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached delegate for scanLeDevice. Its argument is a java.lang.Boolean object rather than
		/// a primitive, so it arrives as an object handle.
		/// </summary>
		static Delegate cb_scanLeDevice_Ljava_lang_Boolean_;
#pragma warning disable 0169
		static Delegate GetScanLeDevice_Ljava_lang_Boolean_Handler ()
		{
			if (cb_scanLeDevice_Ljava_lang_Boolean_ == null)
				cb_scanLeDevice_Ljava_lang_Boolean_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_ScanLeDevice_Ljava_lang_Boolean_);
			return cb_scanLeDevice_Ljava_lang_Boolean_;
		}

		/// <summary>
		/// Handles Java calls to scanLeDevice(Boolean) on a managed-backed instance.
		/// </summary>
		static void n_ScanLeDevice_Ljava_lang_Boolean_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::AltBeaconOrg.BoundBeacon.Service.Scanner.CycledLeScanner __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.Service.Scanner.CycledLeScanner> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Wraps the boxed Boolean with DoNotTransfer, because the argument reference belongs
			// to the JNI caller for the duration of the call.
			global::Java.Lang.Boolean p0 = global::Java.Lang.Object.GetObject<global::Java.Lang.Boolean> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.ScanLeDevice (p0);
		}
#pragma warning restore 0169

		static IntPtr id_scanLeDevice_Ljava_lang_Boolean_;

		/// <summary>
		/// Cached delegate for the scheduleScanCycleStop bridge.
		/// </summary>
		static Delegate cb_scheduleScanCycleStop;
#pragma warning disable 0169
		static Delegate GetScheduleScanCycleStopHandler ()
		{
			if (cb_scheduleScanCycleStop == null)
				cb_scheduleScanCycleStop = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_ScheduleScanCycleStop);
			return cb_scheduleScanCycleStop;
		}

		/// <summary>
		/// Java calls to scheduleScanCycleStop reach the managed virtual method on the peer.
		/// </summary>
		static void n_ScheduleScanCycleStop (IntPtr jnienv, IntPtr native__this)
		{
			global::AltBeaconOrg.BoundBeacon.Service.Scanner.CycledLeScanner __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.Service.Scanner.CycledLeScanner> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.ScheduleScanCycleStop ();
		}
#pragma warning restore 0169

		static IntPtr id_scheduleScanCycleStop;
		// Metadata.xml XPath method reference: path="/api/package[@name='org.altbeacon.beacon.service.scanner']/class[@name='CycledLeScanner']/method[@name='scheduleScanCycleStop' and count(parameter)=0]"
		[Register ("scheduleScanCycleStop", "()V", "GetScheduleScanCycleStopHandler")]
		protected virtual unsafe void ScheduleScanCycleStop ()
		{
			if (id_scheduleScanCycleStop == IntPtr.Zero)
				id_scheduleScanCycleStop = JNIEnv.GetMethodID (class_ref, "scheduleScanCycleStop", "()V");
			try {

				// A nonvirtual call for subclasses, so that an override calling base does not
				// recurse through Java dispatch back into itself.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_scheduleScanCycleStop);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "scheduleScanCycleStop", "()V"));
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for setScanPeriods. The JJZ suffix mirrors the JNI signature: two longs,
		/// then a boolean.
		/// </summary>
		static Delegate cb_setScanPeriods_JJZ;
#pragma warning disable 0169
		static Delegate GetSetScanPeriods_JJZHandler ()
		{
			if (cb_setScanPeriods_JJZ == null)
				cb_setScanPeriods_JJZ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, long, long, bool>) n_SetScanPeriods_JJZ);
			return cb_setScanPeriods_JJZ;
		}

		/// <summary>
		/// The primitive arguments cross JNI unchanged, in the same order as the Java parameters,
		/// and go straight to SetScanPeriods on the managed peer.
		/// </summary>
		static void n_SetScanPeriods_JJZ (IntPtr jnienv, IntPtr native__this, long p0, long p1, bool p2)
		{
			global::AltBeaconOrg.BoundBeacon.Service.Scanner.CycledLeScanner __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.Service.Scanner.CycledLeScanner> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetScanPeriods (p0, p1, p2);
		}
#pragma warning restore 0169

		static IntPtr id_setScanPeriods_JJZ;

		/// <summary>
		/// Cached delegate for the setWakeUpAlarm bridge.
		/// </summary>
		static Delegate cb_setWakeUpAlarm;
#pragma warning disable 0169
		static Delegate GetSetWakeUpAlarmHandler ()
		{
			if (cb_setWakeUpAlarm == null)
				cb_setWakeUpAlarm = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_SetWakeUpAlarm);
			return cb_setWakeUpAlarm;
		}

		/// <summary>
		/// Forwards Java calls to setWakeUpAlarm to the managed virtual SetWakeUpAlarm.
		/// </summary>
		static void n_SetWakeUpAlarm (IntPtr jnienv, IntPtr native__this)
		{
			global::AltBeaconOrg.BoundBeacon.Service.Scanner.CycledLeScanner __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.Service.Scanner.CycledLeScanner> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetWakeUpAlarm ();
		}
#pragma warning restore 0169

		static IntPtr id_setWakeUpAlarm;
		// Metadata.xml XPath method reference: path="/api/package[@name='org.altbeacon.beacon.service.scanner']/class[@name='CycledLeScanner']/method[@name='setWakeUpAlarm' and count(parameter)=0]"
		[Register ("setWakeUpAlarm", "()V", "GetSetWakeUpAlarmHandler")]
		protected virtual unsafe void SetWakeUpAlarm ()
		{
			if (id_setWakeUpAlarm == IntPtr.Zero)
				id_setWakeUpAlarm = JNIEnv.GetMethodID (class_ref, "setWakeUpAlarm", "()V");
			try {

				// Same dispatch rule as the other wrappers: virtual for the exact type, and
				// nonvirtual on ThresholdClass when a subclass calls the base method.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_setWakeUpAlarm);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setWakeUpAlarm", "()V"));
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for the start bridge. Start is public, so both managed callers and Java
		/// can invoke it.
		/// </summary>
		static Delegate cb_start;
#pragma warning disable 0169
		static Delegate GetStartHandler ()
		{
			if (cb_start == null)
				cb_start = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Start);
			return cb_start;
		}

		/// <summary>
		/// Java calls to start on a managed-backed instance reach the managed virtual Start.
		/// </summary>
		static void n_Start (IntPtr jnienv, IntPtr native__this)
		{
			global::AltBeaconOrg.BoundBeacon.Service.Scanner.CycledLeScanner __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.Service.Scanner.CycledLeScanner> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Start ();
		}
#pragma warning restore 0169

		static IntPtr id_start;
		// Metadata.xml XPath method reference: path="/api/package[@name='org.altbeacon.beacon.service.scanner']/class[@name='CycledLeScanner']/method[@name='start' and count(parameter)=0]"
		[Register ("start", "()V", "GetStartHandler")]
		public virtual unsafe void Start ()
		{
			if (id_start == IntPtr.Zero)
				id_start = JNIEnv.GetMethodID (class_ref, "start", "()V");
			try {

				// A virtual call for the exact type. For subclasses it is nonvirtual, so
				// base.Start() runs the Java start body rather than the subclass override again.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_start);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "start", "()V"));
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for the abstract startScan. The only route from Java into the managed
		/// implementation is through n_StartScan.
		/// </summary>
		static Delegate cb_startScan;
#pragma warning disable 0169
		static Delegate GetStartScanHandler ()
		{
			if (cb_startScan == null)
				cb_startScan = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_StartScan);
			return cb_startScan;
		}

		/// <summary>
		/// Forwards Java calls to startScan to the managed StartScan implementation on the peer.
		/// </summary>
		static void n_StartScan (IntPtr jnienv, IntPtr native__this)
		{
			global::AltBeaconOrg.BoundBeacon.Service.Scanner.CycledLeScanner __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.Service.Scanner.CycledLeScanner> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.StartScan ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached delegate for the stop bridge, the public counterpart of start.
		/// </summary>
		static Delegate cb_stop;
#pragma warning disable 0169
		static Delegate GetStopHandler ()
		{
			if (cb_stop == null)
				cb_stop = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Stop);
			return cb_stop;
		}

		/// <summary>
		/// Java calls to stop reach the managed virtual Stop on the peer.
		/// </summary>
		static void n_Stop (IntPtr jnienv, IntPtr native__this)
		{
			global::AltBeaconOrg.BoundBeacon.Service.Scanner.CycledLeScanner __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.Service.Scanner.CycledLeScanner> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Stop ();
		}
#pragma warning restore 0169

		static IntPtr id_stop;
		// Metadata.xml XPath method reference: path="/api/package[@name='org.altbeacon.beacon.service.scanner']/class[@name='CycledLeScanner']/method[@name='stop' and count(parameter)=0]"
		[Register ("stop", "()V", "GetStopHandler")]
		public virtual unsafe void Stop ()
		{
			if (id_stop == IntPtr.Zero)
				id_stop = JNIEnv.GetMethodID (class_ref, "stop", "()V");
			try {

				// Nonvirtual for subclasses, so an override that calls base.Stop() reaches the
				// Java body without looping.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_stop);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "stop", "()V"));
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for the abstract stopScan, which a managed subclass must implement.
		/// </summary>
		static Delegate cb_stopScan;
#pragma warning disable 0169
		static Delegate GetStopScanHandler ()
		{
			if (cb_stopScan == null)
				cb_stopScan = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_StopScan);
			return cb_stopScan;
		}

		/// <summary>
		/// Forwards Java calls to stopScan to the managed StopScan implementation found from
		/// native__this.
		/// </summary>
		static void n_StopScan (IntPtr jnienv, IntPtr native__this)
		{
			global::AltBeaconOrg.BoundBeacon.Service.Scanner.CycledLeScanner __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.Service.Scanner.CycledLeScanner> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.StopScan ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='org.altbeacon.beacon.service.scanner']/class[@name='CycledLeScanner']/method[@name='deferScanIfNeeded' and count(parameter)=0]"
		[Register ("deferScanIfNeeded", "()Z", "GetDeferScanIfNeededHandler")]
		protected abstract bool DeferScanIfNeeded ();

		// Metadata.xml XPath method reference: path="/api/package[@name='org.altbeacon.beacon.service.scanner']/class[@name='CycledLeScanner']/method[@name='finishScan' and count(parameter)=0]"
		[Register ("finishScan", "()V", "GetFinishScanHandler")]
		protected abstract void FinishScan ();

		// Metadata.xml XPath method reference: path="/api/package[@name='org.altbeacon.beacon.service.scanner']/class[@name='CycledLeScanner']/method[@name='startScan' and count(parameter)=0]"
		[Register ("startScan", "()V", "GetStartScanHandler")]
		protected abstract void StartScan ();

		// Metadata.xml XPath method reference: path="/api/package[@name='org.altbeacon.beacon.service.scanner']/class[@name='CycledLeScanner']/method[@name='stopScan' and count(parameter)=0]"
		[Register ("stopScan", "()V", "GetStopScanHandler")]
		protected abstract void StopScan ();
	}
}
