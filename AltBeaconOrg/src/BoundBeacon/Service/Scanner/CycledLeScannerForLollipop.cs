/*
 * Exposes the Java class org/altbeacon/beacon/service/scanner/CycledLeScannerForLollipop to C#
 * through JNI and forwards the four scan-cycle operations in both directions: deferScanIfNeeded,
 * startScan, stopScan and finishScan. Calls from C# reach the overrides. Each override looks up
 * its Java method ID once, caches it in a static field and invokes it on Handle. Calls from Java
 * arrive through the n_ callbacks, which find the managed wrapper and dispatch to the same
 * overrides, so a managed subclass can override a step and still reach the Java body. The method
 * ID lookups rely on class_ref, which resolves the Java class and caches it.
 */
using System;

using Android.Runtime;
using Android.Bluetooth;
using Android.Bluetooth.LE;
using Android.Content;
using Android.OS;
using Android.Util;


namespace AltBeaconOrg.BoundBeacon.Service.Scanner
{
    /// <summary>
    /// Binds this type to the existing Java class named here. DoNotGenerateAcw stops a Java wrapper
    /// class from being emitted, because the Java side already exists.
    /// </summary>
    [Register("org/altbeacon/beacon/service/scanner/CycledLeScannerForLollipop", DoNotGenerateAcw = true)]
    public class CycledLeScannerForLollipop : CycledLeScanner
    {
        /// <summary>
        /// The runtime uses this when it wraps a Java object created elsewhere. transfer says
        /// whether this wrapper takes over the JNI reference or leaves it with the caller.
        /// </summary>
        protected CycledLeScannerForLollipop(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        

        /// <summary>
        /// ThresholdClass and ThresholdType decide dispatch in each override. If the runtime type
        /// is exactly this class, a normal virtual Java call is made. For a managed subclass, the
        /// Java method on this class is called nonvirtually instead.
        /// </summary>
        protected override IntPtr ThresholdClass { get { return class_ref; } }

        protected override Type ThresholdType { get { return typeof (CycledLeScannerForLollipop); } }

        /// <summary>
        /// Connector delegate, built once and reused for every Java-to-C# call of
        /// deferScanIfNeeded.
        /// </summary>
        static Delegate cb_deferScanIfNeeded;
#pragma warning disable 169
        /// <summary>
        /// The Register attribute on DeferScanIfNeeded names this method, and the runtime calls it
        /// while registering native methods. JNINativeWrapper wraps the delegate so that managed
        /// exceptions are handled at the JNI boundary instead of crossing it.
        /// </summary>
        static Delegate GetDeferScanIfNeededHandler()
        {
            if (cb_deferScanIfNeeded == null)
                cb_deferScanIfNeeded = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, bool>)n_DeferScanIfNeeded);
            return cb_deferScanIfNeeded;
        }

        static bool n_DeferScanIfNeeded(IntPtr jnienv, IntPtr native__this)
        {
            // DoNotTransfer is used because the JNI reference belongs to the Java caller, so the
            // wrapper looked up here must not release it.
            AltBeaconOrg.BoundBeacon.Service.Scanner.CycledLeScannerForLollipop __this = global::Java.Lang.Object.GetObject<AltBeaconOrg.BoundBeacon.Service.Scanner.CycledLeScannerForLollipop>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return __this.DeferScanIfNeeded();
        }
#pragma warning restore 169

        [Register("deferScanIfNeeded", "()Z", "GetDeferScanIfNeededHandler")]
        protected override bool DeferScanIfNeeded()
        {
            // The ID is resolved on the first call and reused from id_deferScanIfNeeded after
            // that.
            if (id_deferScanIfNeeded == IntPtr.Zero)
                id_deferScanIfNeeded = JNIEnv.GetMethodID(class_ref, "deferScanIfNeeded", "()Z");
            try
            {

                // Example: a managed subclass overrides DeferScanIfNeeded and calls base, so it
                // arrives here with GetType() != ThresholdType. A virtual Java call would route
                // straight back into the managed override and recurse forever, so the nonvirtual
                // call runs this class's Java body instead. That path looks up its method ID on
                // every call rather than using the cache.
                if (GetType () == ThresholdType)
                    return JNIEnv.CallBooleanMethod(Handle, id_deferScanIfNeeded);
                else
                    return JNIEnv.CallNonvirtualBooleanMethod(Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "deferScanIfNeeded", "()Z"));
            }
            finally
            {
            }
        }

        static Delegate cb_finishScan;
#pragma warning disable 169
        static Delegate GetFinishScanHandler()
        {
            if (cb_finishScan == null)
                cb_finishScan = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr>)n_FinishScan);
            return cb_finishScan;
        }

        static void n_FinishScan(IntPtr jnienv, IntPtr native__this)
        {
            AltBeaconOrg.BoundBeacon.Service.Scanner.CycledLeScannerForLollipop __this = global::Java.Lang.Object.GetObject<AltBeaconOrg.BoundBeacon.Service.Scanner.CycledLeScannerForLollipop>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.FinishScan();
        }
#pragma warning restore 169

        [Register("finishScan", "()V", "GetFinishScanHandler")]
        protected override void FinishScan()
        {
            if (id_finishScan == IntPtr.Zero)
                id_finishScan = JNIEnv.GetMethodID(class_ref, "finishScan", "()V");
            try
            {

                // Same dispatch rule as DeferScanIfNeeded: a virtual call for this exact type, and
                // a nonvirtual Java call for managed subclasses.
                if (GetType () == ThresholdType)
                    JNIEnv.CallVoidMethod(Handle, id_finishScan);
                else
                    JNIEnv.CallNonvirtualVoidMethod(Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "finishScan", "()V"));
            }
            finally
            {
            }
        }

        static Delegate cb_startScan;
#pragma warning disable 169
        static Delegate GetStartScanHandler()
        {
            if (cb_startScan == null)
                cb_startScan = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr>)n_StartScan);
            return cb_startScan;
        }

        static void n_StartScan(IntPtr jnienv, IntPtr native__this)
        {
            // Like the other callbacks, this turns the raw JNI this-pointer back into its managed
            // wrapper before calling the virtual override.
            AltBeaconOrg.BoundBeacon.Service.Scanner.CycledLeScannerForLollipop __this = global::Java.Lang.Object.GetObject<AltBeaconOrg.BoundBeacon.Service.Scanner.CycledLeScannerForLollipop>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.StartScan();
        }
#pragma warning restore 169

        /// <summary>
        /// startScan, stopScan and finishScan take no arguments and return void. The ()V signature
        /// must match in both the Register attribute and the ID lookup.
        /// </summary>
        [Register("startScan", "()V", "GetStartScanHandler")]
        protected override void StartScan()
        {
            if (id_startScan == IntPtr.Zero)
                id_startScan = JNIEnv.GetMethodID(class_ref, "startScan", "()V");
            try
            {

                if (GetType () == ThresholdType)
                    JNIEnv.CallVoidMethod(Handle, id_startScan);
                else
                    JNIEnv.CallNonvirtualVoidMethod(Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "startScan", "()V"));
            }
            finally
            {
            }
        }

        static Delegate cb_stopScan;
#pragma warning disable 169
        static Delegate GetStopScanHandler()
        {
            if (cb_stopScan == null)
                cb_stopScan = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr>)n_StopScan);
            return cb_stopScan;
        }

        static void n_StopScan(IntPtr jnienv, IntPtr native__this)
        {
            AltBeaconOrg.BoundBeacon.Service.Scanner.CycledLeScannerForLollipop __this = global::Java.Lang.Object.GetObject<AltBeaconOrg.BoundBeacon.Service.Scanner.CycledLeScannerForLollipop>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.StopScan();
        }
#pragma warning restore 169

        [Register("stopScan", "()V", "GetStopScanHandler")]
        protected override void StopScan()
        {
            if (id_stopScan == IntPtr.Zero)
                id_stopScan = JNIEnv.GetMethodID(class_ref, "stopScan", "()V");
            try
            {

                // Dispatch follows the same threshold rule as the other three overrides.
                if (GetType () == ThresholdType)
                    JNIEnv.CallVoidMethod(Handle, id_stopScan);
                else
                    JNIEnv.CallNonvirtualVoidMethod(Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "stopScan", "()V"));
            }
            finally
            {
            }
        }

#pragma warning disable 649
        /// <summary>
        /// Holds the Java class reference once class_ref has looked it up, and stays zero until
        /// then.
        /// </summary>
        internal static IntPtr java_class_handle;
#pragma warning restore 649

        /// <summary>
        /// Every read goes through JNIEnv.FindClass. When java_class_handle is already set,
        /// FindClass reuses it instead of searching again.
        /// </summary>
        internal static IntPtr class_ref
        {
            get {
                return JNIEnv.FindClass ("org/altbeacon/beacon/service/scanner/CycledLeScannerForLollipop", ref java_class_handle);
            }
        }

        static IntPtr id_ctor_Landroid_content_Context_JJZLorg_altbeacon_beacon_service_scanner_CycledLeScanCallback_Lorg_altbeacon_bluetooth_BluetoothCrashResolver_;
        /// <summary>
        /// Method IDs for the four overrides, each zero until its first call fills it.
        /// </summary>
        static IntPtr id_deferScanIfNeeded;
        static IntPtr id_finishScan;
        static IntPtr id_startScan;
        static IntPtr id_stopScan;
    }
}
