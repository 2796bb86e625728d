/*
 * Exposes three static factory methods of a Java logging class to .NET through JNI. Each method
 * resolves the Java class handle and its own method ID on first use and keeps both in static
 * fields. It then calls the Java static method and wraps the returned Java object as an ILogger.
 */
using System;

using Android.Runtime;

namespace AltBeaconOrg.BoundBeacon.Logging
{
	[Register ("org/altbeacon/beacon/logging/Loggers", DoNotGenerateAcw = true)]
	public sealed class Loggers : global::Java.Lang.Object
	{
		/// <summary>
		/// JNIEnv.FindClass fills this in on the first access to class_ref, and later accesses
		/// reuse it, so the class lookup runs once.
		/// </summary>
		internal static IntPtr java_class_handle;

		/// <summary>
		/// Wraps an existing Java instance; transfer tells whether this wrapper takes over the
		/// given JNI reference.
		/// </summary>
		internal Loggers (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		internal static System.IntPtr class_ref {
			get {
				return JNIEnv.FindClass("org/altbeacon/beacon/logging/Loggers", ref java_class_handle);
			}
		}

		/// <summary>
		/// Along with ThresholdType, reports to the Java.Lang.Object base which Java class and .NET
		/// type this binding stands for.
		/// </summary>
		protected override System.IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (Loggers); }
		}

		/// <summary>
		/// Stays zero until the first Empty call looks up the method ID by name and signature;
		/// later calls reuse it.
		/// </summary>
		private static IntPtr id_empty;
		// Metadata.xml XPath method reference: path="/api/package[@name='org.altbeacon.beacon.logging']/class[@name='Loggers']/method[@name='empty' and count(parameter)=0]"
		[Register ("empty", "()Lorg/altbeacon/beacon/logging/Logger;", "")]
		public static unsafe global::AltBeaconOrg.BoundBeacon.Logging.ILogger Empty ()
		{ if (id_empty == IntPtr.Zero) id_empty = JNIEnv.GetStaticMethodID (class_ref, "empty", "()Lorg/altbeacon/beacon/logging/Logger;");
			try {

				// TransferLocalRef hands the local reference returned by the call to the wrapper,
				// which then owns its release.
				return global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.Logging.ILogger> (JNIEnv.CallStaticObjectMethod  (class_ref, id_empty), JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		static IntPtr id_verboseLogger;
		// Metadata.xml XPath method reference: path="/api/package[@name='org.altbeacon.beacon.logging']/class[@name='Loggers']/method[@name='verboseLogger' and count(parameter)=0]"
		[Register ("verboseLogger", "()Lorg/altbeacon/beacon/logging/Logger;", "")]
		public static unsafe global::AltBeaconOrg.BoundBeacon.Logging.ILogger VerboseLogger ()
		{
			// Works like Empty: the method ID lookup happens only on the first call.
			if (id_verboseLogger == IntPtr.Zero)
				id_verboseLogger = JNIEnv.GetStaticMethodID (class_ref, "verboseLogger", "()Lorg/altbeacon/beacon/logging/Logger;");
			try {
				return global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.Logging.ILogger> (JNIEnv.CallStaticObjectMethod  (class_ref, id_verboseLogger), JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		static IntPtr id_warningLogger;
		// Metadata.xml XPath method reference: path="/api/package[@name='org.altbeacon.beacon.logging']/class[@name='Loggers']/method[@name='warningLogger' and count(parameter)=0]"
		[Register ("warningLogger", "()Lorg/altbeacon/beacon/logging/Logger;", "")]
		public static unsafe global::AltBeaconOrg.BoundBeacon.Logging.ILogger WarningLogger ()
		{
			// The method ID is cached the same way, so each later call skips the lookup.
			if (id_warningLogger == IntPtr.Zero)
				id_warningLogger = JNIEnv.GetStaticMethodID (class_ref, "warningLogger", "()Lorg/altbeacon/beacon/logging/Logger;");
			try {
				return global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.Logging.ILogger> (JNIEnv.CallStaticObjectMethod  (class_ref, id_warningLogger), JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}
	}
}
