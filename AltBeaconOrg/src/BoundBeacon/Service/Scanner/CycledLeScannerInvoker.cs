/*
 * Wraps Java objects of the class org/altbeacon/beacon/service/scanner/CycledLeScanner and
 * forwards the four scan-cycle calls straight to Java. Unlike the Lollipop wrapper, it has no
 * callbacks and no threshold check. Each override resolves its method ID once against class_ref
 * and makes a plain virtual call, so Java runs the implementation of the object's real class.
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
    [Register("org/altbeacon/beacon/service/scanner/CycledLeScanner", DoNotGenerateAcw = true)]
    internal class CycledLeScannerInvoker : CycledLeScanner
    {
        /// <summary>
        /// Public so the runtime can build it around an existing handle. transfer decides who owns
        /// that reference.
        /// </summary>
        public CycledLeScannerInvoker(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }


        /// <summary>
        /// No code in this class compares against ThresholdType, because every call here is
        /// virtual.
        /// </summary>
        protected override Type ThresholdType { get { return typeof(CycledLeScannerInvoker); } }

        [Register("deferScanIfNeeded", "()Z", "GetDeferScanIfNeededHandler")]
        protected override bool DeferScanIfNeeded()
        {
            if (id_deferScanIfNeeded == IntPtr.Zero)
                id_deferScanIfNeeded = JNIEnv.GetMethodID(class_ref, "deferScanIfNeeded", "()Z");
            try
            {

                // Virtual dispatch means that for an object of a Java subclass, the subclass's
                // deferScanIfNeeded runs, and its boolean result is returned unchanged.
                return JNIEnv.CallBooleanMethod(Handle, id_deferScanIfNeeded);
            }
            finally
            {
            }
        }

        
        
        [Register("finishScan", "()V", "GetFinishScanHandler")]
        protected override void FinishScan()
        {
            if (id_finishScan == IntPtr.Zero)
                id_finishScan = JNIEnv.GetMethodID(class_ref, "finishScan", "()V");
            try
            {

                JNIEnv.CallVoidMethod(Handle, id_finishScan);
            }
            finally
            {
            }
        }

        
        
        [Register("startScan", "()V", "GetStartScanHandler")]
        protected override void StartScan()
        {
            if (id_startScan == IntPtr.Zero)
                id_startScan = JNIEnv.GetMethodID(class_ref, "startScan", "()V");
            try
            {

                // No argument or return value crosses JNI here. The call only triggers the
                // Java-side step.
                JNIEnv.CallVoidMethod(Handle, id_startScan);
            }
            finally
            {
            }
        }

        
        
        [Register("stopScan", "()V", "GetStopScanHandler")]
        protected override void StopScan()
        {
            if (id_stopScan == IntPtr.Zero)
                id_stopScan = JNIEnv.GetMethodID(class_ref, "stopScan", "()V");
            try
            {

                JNIEnv.CallVoidMethod(Handle, id_stopScan);
            }
            finally
            {
            }
        }

        /// <summary>
        /// These IDs are separate from the Lollipop wrapper's. They are resolved against class_ref,
        /// shared by all instances and set on first use.
        /// </summary>
        static IntPtr id_deferScanIfNeeded;
        static IntPtr id_finishScan;
        static IntPtr id_startScan;
        static IntPtr id_stopScan;
}
}
