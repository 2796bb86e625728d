/*
 * Binds the Java Callback class. It exposes the class handle and the ThresholdClass and
 * ThresholdType members that bound method calls compare against to choose virtual or nonvirtual
 * dispatch. An empty RssiFilter interface binding sits alongside it.
 */
using System;
using Android.Runtime;

namespace AltBeaconOrg.BoundBeacon.Service {

	[global::Android.Runtime.Register ("org/altbeacon/beacon/service/Callback", DoNotGenerateAcw=true)]
	public partial class Callback : global::Java.Lang.Object {
		internal static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				// FindClass resolves the class on first use and keeps the handle in
				// java_class_handle through the ref argument.
				return JNIEnv.FindClass ("org/altbeacon/beacon/service/Callback", ref java_class_handle);
			}
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (Callback); }
		}

		protected Callback (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}

	[Register ("org/altbeacon/beacon/service/RssiFilter", "", "")]
	public partial interface IRssiFilter : IJavaObject {
	}
}
