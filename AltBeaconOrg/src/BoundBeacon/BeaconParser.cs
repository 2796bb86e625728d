/*
 * Binds the Java BeaconParser class to .NET so managed code can construct parsers, read and write
 * their protected Java fields, and call their getters and parsing methods through JNI. Each member
 * looks up its JNI class, field or method ID on first use and caches it in a static field shared
 * by all instances, then works through the object's Handle. Getters use virtual dispatch for plain
 * instances and nonvirtual dispatch against the Java base class for managed subclasses, so an
 * override that calls the base member does not loop back into itself. The static n_ methods run
 * the other way: Java calls them, they rebuild managed arguments and forward to the managed
 * virtual member. The nested exception type wraps Java exceptions of that class when they reach
 * managed code.
 */
using System;
using Android.Runtime;

namespace AltBeaconOrg.BoundBeacon {
	[global::Android.Runtime.Register ("org/altbeacon/beacon/BeaconParser", DoNotGenerateAcw = true)]
	public partial class BeaconParser : global::Java.Lang.Object {
		/// <summary>
		/// The Register attribute ties this constant to the Java static field of the same name.
		/// Because it is a C# const, its text is copied into any assembly that reads it at compile
		/// time rather than read from Java at run time.
		/// </summary>
		[global::Android.Runtime.Register ("ALTBEACON_LAYOUT")]
		 public const string AltbeaconLayout = "m:2-3=beac,i:4-19,i:20-21,i:22-23,p:24-24,d:25-25";

		/// <summary>
		/// Comma-separated layout text kept as a literal; nothing in this file checks it against
		/// the Java constant named in the attribute, so compare the two before editing either.
		/// </summary>
		[global::Android.Runtime.Register ("EDDYSTONE_TLM_LAYOUT")]
		 public const string EddystoneTlmLayout = "x,s:0-1=feaa,m:2-2=20,d:3-3,d:4-5,d:6-7,d:8-11,d:12-15";

		/// <summary>
		/// Another layout literal bound by name to its Java constant; like the others it is
		/// embedded in callers at compile time.
		/// </summary>
		[global::Android.Runtime.Register ("EDDYSTONE_UID_LAYOUT")]
		 public const string EddystoneUidLayout = "s:0-1=feaa,m:2-2=00,p:3-3:-41,i:4-13,i:14-19";

		/// <summary>
		/// Layout literal for the Java constant named in the attribute; treat it as opaque text
		/// here, since this file never splits or parses it.
		/// </summary>
		[global::Android.Runtime.Register ("EDDYSTONE_URL_LAYOUT")]
		 public const string EddystoneUrlLayout = "s:0-1=feaa,m:2-2=10,p:3-3:-41,i:4-20v";

		/// <summary>
		/// Static JNI field IDs, each zero until its property first calls GetFieldID. A single ID
		/// serves every instance because JNI field IDs belong to the class, not to an object.
		/// </summary>
		static IntPtr mAllowPduOverflow_jfieldId;

		static IntPtr mDBmCorrection_jfieldId;

		static IntPtr mDataEndOffsets_jfieldId;

		static IntPtr mDataLittleEndianFlags_jfieldId;

		static IntPtr mDataStartOffsets_jfieldId;

		static IntPtr mExtraFrame_jfieldId;

		static IntPtr mHardwareAssistManufacturers_jfieldId;

		static IntPtr mIdentifierEndOffsets_jfieldId;

		static IntPtr mIdentifierLittleEndianFlags_jfieldId;

		static IntPtr mIdentifierStartOffsets_jfieldId;

		static IntPtr mIdentifierVariableLengthFlags_jfieldId;

		static IntPtr mLayoutSize_jfieldId;

		static IntPtr mMatchingBeaconTypeCodeEndOffset_jfieldId;

		static IntPtr mMatchingBeaconTypeCodeStartOffset_jfieldId;

		static IntPtr mPowerEndOffset_jfieldId;

		static IntPtr mPowerStartOffset_jfieldId;

		static IntPtr mServiceUuid_jfieldId;

		/// <summary>
		/// Zero means the lookup has not run yet; whichever of the getter or setter runs first
		/// stores the ID for both.
		/// </summary>
		static IntPtr mServiceUuidEndOffset_jfieldId;
		/// <summary>
		/// Cached global reference to the Java class. The new modifier hides the base class's
		/// member, so this type keeps its own class handle instead of sharing Java.Lang.Object's.
		/// </summary>
		internal static new IntPtr java_class_handle;
		internal static new IntPtr class_ref {
			get {
				// FindClass fills java_class_handle on the first call and returns the cached value
				// afterwards; every field and method ID lookup below passes through this property.
				return JNIEnv.FindClass ("org/altbeacon/beacon/BeaconParser", ref java_class_handle);
			}
		}

		/// <summary>
		/// Java class used for nonvirtual calls when the managed object is a subclass. It is this
		/// binding's Java class, not the subclass's own Java peer.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			// Each getter compares GetType() with this type: equality means no managed subclass is
			// involved, so an ordinary virtual JNI call is enough.
			get { return typeof (BeaconParser); }
		}

		/// <summary>
		/// Wraps a Java object that already exists; transfer tells the base class how to treat the
		/// incoming reference. The runtime uses this path when Java hands a BeaconParser to managed
		/// code.
		/// </summary>
		protected BeaconParser (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Creates a new Java BeaconParser through its no-argument Java constructor and binds this
		/// wrapper to it.
		/// </summary>
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public BeaconParser ()
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero handle means a Java object was already bound before this body ran, for
			// instance when Java itself constructed the object; creating a second Java object
			// would leave the first without its wrapper.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			try {
				// For a managed subclass, the Java class is chosen from the managed type so the
				// subclass's Java peer is instantiated, letting Java-side calls reach the managed
				// overrides.
				if (((object) this).GetType () != typeof (BeaconParser)) {
					// SetHandle with TransferLocalRef takes over the local reference from
					// StartCreateInstance, so no separate DeleteLocalRef is needed here.
					SetHandle (
							JNIEnv.StartCreateInstance (((object) this).GetType (), "()V"),
							JniHandleOwnership.TransferLocalRef);
					// FinishCreateInstance runs the Java constructor only after the handle is
					// attached, so any callback made during construction already finds this
					// wrapper.
					JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, "()V");
					return;
				}
				// The constructor ID is looked up once and reused by every later construction of
				// the exact BeaconParser type.
				if (id_ctor == IntPtr.Zero)
					id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
				SetHandle (
						JNIEnv.StartCreateInstance (class_ref, id_ctor),
						JniHandleOwnership.TransferLocalRef);
				// Same two-step order as the subclass path, here with the explicit class reference
				// and cached constructor ID.
				JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, class_ref, id_ctor);
			} finally {
			}
		}

		/// <summary>
		/// Mirrors a protected Java field holding a boxed Boolean, so the property carries a
		/// Java.Lang.Boolean object rather than a C# bool.
		/// </summary>
		[global::Android.Runtime.Register ("mAllowPduOverflow")]
		protected global::Java.Lang.Boolean MAllowPduOverflow {
			get {
				// Lazy field-ID lookup shared with the setter below; the signature string must
				// match the Java field's declared type exactly or GetFieldID fails.
				if (mAllowPduOverflow_jfieldId == IntPtr.Zero)
					mAllowPduOverflow_jfieldId = JNIEnv.GetFieldID (class_ref, "mAllowPduOverflow", "Ljava/lang/Boolean;");
				// GetObjectField returns a new local reference to the boxed value.
				IntPtr __ret = JNIEnv.GetObjectField (Handle, mAllowPduOverflow_jfieldId);
				// TransferLocalRef hands that local reference to the wrapper, which releases it,
				// so the getter leaves no JNI local reference behind.
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Boolean> (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (mAllowPduOverflow_jfieldId == IntPtr.Zero)
					mAllowPduOverflow_jfieldId = JNIEnv.GetFieldID (class_ref, "mAllowPduOverflow", "Ljava/lang/Boolean;");
				// ToLocalJniHandle produces a local reference to the Java object behind value for
				// SetField.
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					// The finally frees the local reference even if SetField throws, since the
					// number of local references a native frame can hold is limited.
					JNIEnv.SetField (Handle, mAllowPduOverflow_jfieldId, native_value);
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Boxed Integer field; reads return a Java.Lang.Integer wrapper, not an int, so callers
		/// must unbox it themselves.
		/// </summary>
		[global::Android.Runtime.Register ("mDBmCorrection")]
		protected global::Java.Lang.Integer MDBmCorrection {
			get {
				if (mDBmCorrection_jfieldId == IntPtr.Zero)
					mDBmCorrection_jfieldId = JNIEnv.GetFieldID (class_ref, "mDBmCorrection", "Ljava/lang/Integer;");
				IntPtr __ret = JNIEnv.GetObjectField (Handle, mDBmCorrection_jfieldId);
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (mDBmCorrection_jfieldId == IntPtr.Zero)
					mDBmCorrection_jfieldId = JNIEnv.GetFieldID (class_ref, "mDBmCorrection", "Ljava/lang/Integer;");
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					JNIEnv.SetField (Handle, mDBmCorrection_jfieldId, native_value);
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// The field holds a java.util.List, exposed here as a non-generic IList through JavaList;
		/// the Java element types are not visible in the signature.
		/// </summary>
		[global::Android.Runtime.Register ("mDataEndOffsets")]
		protected global::System.Collections.IList MDataEndOffsets {
			get {
				if (mDataEndOffsets_jfieldId == IntPtr.Zero)
					mDataEndOffsets_jfieldId = JNIEnv.GetFieldID (class_ref, "mDataEndOffsets", "Ljava/util/List;");
				IntPtr __ret = JNIEnv.GetObjectField (Handle, mDataEndOffsets_jfieldId);
				// JavaList.FromJniHandle wraps the list and takes over the local reference, as
				// GetObject does for the boxed fields.
				return global::Android.Runtime.JavaList.FromJniHandle (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (mDataEndOffsets_jfieldId == IntPtr.Zero)
					mDataEndOffsets_jfieldId = JNIEnv.GetFieldID (class_ref, "mDataEndOffsets", "Ljava/util/List;");
				// JavaList.ToLocalJniHandle turns the managed IList into a Java list reference for
				// the assignment; it is freed in finally like the boxed-value setters.
				IntPtr native_value = global::Android.Runtime.JavaList.ToLocalJniHandle (value);
				try {
					JNIEnv.SetField (Handle, mDataEndOffsets_jfieldId, native_value);
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Another List-typed field; reads and writes follow MDataEndOffsets, differing only in the
		/// cached ID and the Java field name.
		/// </summary>
		[global::Android.Runtime.Register ("mDataLittleEndianFlags")]
		protected global::System.Collections.IList MDataLittleEndianFlags {
			get {
				if (mDataLittleEndianFlags_jfieldId == IntPtr.Zero)
					mDataLittleEndianFlags_jfieldId = JNIEnv.GetFieldID (class_ref, "mDataLittleEndianFlags", "Ljava/util/List;");
				IntPtr __ret = JNIEnv.GetObjectField (Handle, mDataLittleEndianFlags_jfieldId);
				return global::Android.Runtime.JavaList.FromJniHandle (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (mDataLittleEndianFlags_jfieldId == IntPtr.Zero)
					mDataLittleEndianFlags_jfieldId = JNIEnv.GetFieldID (class_ref, "mDataLittleEndianFlags", "Ljava/util/List;");
				IntPtr native_value = global::Android.Runtime.JavaList.ToLocalJniHandle (value);
				try {
					JNIEnv.SetField (Handle, mDataLittleEndianFlags_jfieldId, native_value);
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// List-typed field handled exactly as the other List properties, with its own cached field
		/// ID.
		/// </summary>
		[global::Android.Runtime.Register ("mDataStartOffsets")]
		protected global::System.Collections.IList MDataStartOffsets {
			get {
				if (mDataStartOffsets_jfieldId == IntPtr.Zero)
					mDataStartOffsets_jfieldId = JNIEnv.GetFieldID (class_ref, "mDataStartOffsets", "Ljava/util/List;");
				IntPtr __ret = JNIEnv.GetObjectField (Handle, mDataStartOffsets_jfieldId);
				return global::Android.Runtime.JavaList.FromJniHandle (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (mDataStartOffsets_jfieldId == IntPtr.Zero)
					mDataStartOffsets_jfieldId = JNIEnv.GetFieldID (class_ref, "mDataStartOffsets", "Ljava/util/List;");
				IntPtr native_value = global::Android.Runtime.JavaList.ToLocalJniHandle (value);
				try {
					JNIEnv.SetField (Handle, mDataStartOffsets_jfieldId, native_value);
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Boxed Boolean field bound the same way as MAllowPduOverflow.
		/// </summary>
		[global::Android.Runtime.Register ("mExtraFrame")]
		protected global::Java.Lang.Boolean MExtraFrame {
			get {
				if (mExtraFrame_jfieldId == IntPtr.Zero)
					mExtraFrame_jfieldId = JNIEnv.GetFieldID (class_ref, "mExtraFrame", "Ljava/lang/Boolean;");
				IntPtr __ret = JNIEnv.GetObjectField (Handle, mExtraFrame_jfieldId);
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Boolean> (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (mExtraFrame_jfieldId == IntPtr.Zero)
					mExtraFrame_jfieldId = JNIEnv.GetFieldID (class_ref, "mExtraFrame", "Ljava/lang/Boolean;");
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					JNIEnv.SetField (Handle, mExtraFrame_jfieldId, native_value);
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Unlike the List fields this one is a primitive int array (signature [I), so it goes
		/// through JavaArray&lt;int&gt; and is exposed as IList&lt;int&gt;.
		/// </summary>
		[global::Android.Runtime.Register ("mHardwareAssistManufacturers")]
		protected global::System.Collections.Generic.IList<int> MHardwareAssistManufacturers {
			get {
				if (mHardwareAssistManufacturers_jfieldId == IntPtr.Zero)
					mHardwareAssistManufacturers_jfieldId = JNIEnv.GetFieldID (class_ref, "mHardwareAssistManufacturers", "[I");
			// The array's local reference is handed to the JavaArray wrapper with
			// TransferLocalRef, so it is released by that wrapper.
			return JavaArray<int>.FromJniHandle (JNIEnv.GetObjectField (Handle, mHardwareAssistManufacturers_jfieldId), JniHandleOwnership.TransferLocalRef);;
			}
			set {
				if (mHardwareAssistManufacturers_jfieldId == IntPtr.Zero)
					mHardwareAssistManufacturers_jfieldId = JNIEnv.GetFieldID (class_ref, "mHardwareAssistManufacturers", "[I");
				// JavaArray<int>.ToLocalJniHandle builds a Java int array reference from the
				// managed list so SetField receives a Java array.
				IntPtr native_value = JavaArray<int>.ToLocalJniHandle (value);
				try {
					JNIEnv.SetField (Handle, mHardwareAssistManufacturers_jfieldId, native_value);
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// List-typed field with the same read and write path as the other List properties.
		/// </summary>
		[global::Android.Runtime.Register ("mIdentifierEndOffsets")]
		protected global::System.Collections.IList MIdentifierEndOffsets {
			get {
				if (mIdentifierEndOffsets_jfieldId == IntPtr.Zero)
					mIdentifierEndOffsets_jfieldId = JNIEnv.GetFieldID (class_ref, "mIdentifierEndOffsets", "Ljava/util/List;");
				IntPtr __ret = JNIEnv.GetObjectField (Handle, mIdentifierEndOffsets_jfieldId);
				return global::Android.Runtime.JavaList.FromJniHandle (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (mIdentifierEndOffsets_jfieldId == IntPtr.Zero)
					mIdentifierEndOffsets_jfieldId = JNIEnv.GetFieldID (class_ref, "mIdentifierEndOffsets", "Ljava/util/List;");
				IntPtr native_value = global::Android.Runtime.JavaList.ToLocalJniHandle (value);
				try {
					JNIEnv.SetField (Handle, mIdentifierEndOffsets_jfieldId, native_value);
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// List-typed field; its getter and setter share one lazily cached field ID.
		/// </summary>
		[global::Android.Runtime.Register ("mIdentifierLittleEndianFlags")]
		protected global::System.Collections.IList MIdentifierLittleEndianFlags {
			get {
				if (mIdentifierLittleEndianFlags_jfieldId == IntPtr.Zero)
					mIdentifierLittleEndianFlags_jfieldId = JNIEnv.GetFieldID (class_ref, "mIdentifierLittleEndianFlags", "Ljava/util/List;");
				IntPtr __ret = JNIEnv.GetObjectField (Handle, mIdentifierLittleEndianFlags_jfieldId);
				return global::Android.Runtime.JavaList.FromJniHandle (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (mIdentifierLittleEndianFlags_jfieldId == IntPtr.Zero)
					mIdentifierLittleEndianFlags_jfieldId = JNIEnv.GetFieldID (class_ref, "mIdentifierLittleEndianFlags", "Ljava/util/List;");
				IntPtr native_value = global::Android.Runtime.JavaList.ToLocalJniHandle (value);
				try {
					JNIEnv.SetField (Handle, mIdentifierLittleEndianFlags_jfieldId, native_value);
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// List-typed field; the getter wraps the Java list and the setter converts a managed IList
		/// back to a Java list.
		/// </summary>
		[global::Android.Runtime.Register ("mIdentifierStartOffsets")]
		protected global::System.Collections.IList MIdentifierStartOffsets {
			get {
				if (mIdentifierStartOffsets_jfieldId == IntPtr.Zero)
					mIdentifierStartOffsets_jfieldId = JNIEnv.GetFieldID (class_ref, "mIdentifierStartOffsets", "Ljava/util/List;");
				IntPtr __ret = JNIEnv.GetObjectField (Handle, mIdentifierStartOffsets_jfieldId);
				return global::Android.Runtime.JavaList.FromJniHandle (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (mIdentifierStartOffsets_jfieldId == IntPtr.Zero)
					mIdentifierStartOffsets_jfieldId = JNIEnv.GetFieldID (class_ref, "mIdentifierStartOffsets", "Ljava/util/List;");
				IntPtr native_value = global::Android.Runtime.JavaList.ToLocalJniHandle (value);
				try {
					JNIEnv.SetField (Handle, mIdentifierStartOffsets_jfieldId, native_value);
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// List-typed field bound through JavaList like the identifier offset lists above it.
		/// </summary>
		[global::Android.Runtime.Register ("mIdentifierVariableLengthFlags")]
		protected global::System.Collections.IList MIdentifierVariableLengthFlags {
			get {
				if (mIdentifierVariableLengthFlags_jfieldId == IntPtr.Zero)
					mIdentifierVariableLengthFlags_jfieldId = JNIEnv.GetFieldID (class_ref, "mIdentifierVariableLengthFlags", "Ljava/util/List;");
				IntPtr __ret = JNIEnv.GetObjectField (Handle, mIdentifierVariableLengthFlags_jfieldId);
				return global::Android.Runtime.JavaList.FromJniHandle (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (mIdentifierVariableLengthFlags_jfieldId == IntPtr.Zero)
					mIdentifierVariableLengthFlags_jfieldId = JNIEnv.GetFieldID (class_ref, "mIdentifierVariableLengthFlags", "Ljava/util/List;");
				IntPtr native_value = global::Android.Runtime.JavaList.ToLocalJniHandle (value);
				try {
					JNIEnv.SetField (Handle, mIdentifierVariableLengthFlags_jfieldId, native_value);
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Boxed Integer field read and written directly through JNI, bypassing any Java getter or
		/// setter.
		/// </summary>
		[global::Android.Runtime.Register ("mLayoutSize")]
		protected global::Java.Lang.Integer MLayoutSize {
			get {
				if (mLayoutSize_jfieldId == IntPtr.Zero)
					mLayoutSize_jfieldId = JNIEnv.GetFieldID (class_ref, "mLayoutSize", "Ljava/lang/Integer;");
				IntPtr __ret = JNIEnv.GetObjectField (Handle, mLayoutSize_jfieldId);
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (mLayoutSize_jfieldId == IntPtr.Zero)
					mLayoutSize_jfieldId = JNIEnv.GetFieldID (class_ref, "mLayoutSize", "Ljava/lang/Integer;");
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					JNIEnv.SetField (Handle, mLayoutSize_jfieldId, native_value);
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Boxed Integer field accessed directly; the public MatchingBeaconTypeCodeEndOffset
		/// property below instead calls a Java method and returns an int.
		/// </summary>
		[global::Android.Runtime.Register ("mMatchingBeaconTypeCodeEndOffset")]
		protected global::Java.Lang.Integer MMatchingBeaconTypeCodeEndOffset {
			get {
				if (mMatchingBeaconTypeCodeEndOffset_jfieldId == IntPtr.Zero)
					mMatchingBeaconTypeCodeEndOffset_jfieldId = JNIEnv.GetFieldID (class_ref, "mMatchingBeaconTypeCodeEndOffset", "Ljava/lang/Integer;");
				IntPtr __ret = JNIEnv.GetObjectField (Handle, mMatchingBeaconTypeCodeEndOffset_jfieldId);
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (mMatchingBeaconTypeCodeEndOffset_jfieldId == IntPtr.Zero)
					mMatchingBeaconTypeCodeEndOffset_jfieldId = JNIEnv.GetFieldID (class_ref, "mMatchingBeaconTypeCodeEndOffset", "Ljava/lang/Integer;");
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					JNIEnv.SetField (Handle, mMatchingBeaconTypeCodeEndOffset_jfieldId, native_value);
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Boxed Integer field with direct JNI access; compare the method-based
		/// MatchingBeaconTypeCodeStartOffset property further down.
		/// </summary>
		[global::Android.Runtime.Register ("mMatchingBeaconTypeCodeStartOffset")]
		protected global::Java.Lang.Integer MMatchingBeaconTypeCodeStartOffset {
			get {
				if (mMatchingBeaconTypeCodeStartOffset_jfieldId == IntPtr.Zero)
					mMatchingBeaconTypeCodeStartOffset_jfieldId = JNIEnv.GetFieldID (class_ref, "mMatchingBeaconTypeCodeStartOffset", "Ljava/lang/Integer;");
				IntPtr __ret = JNIEnv.GetObjectField (Handle, mMatchingBeaconTypeCodeStartOffset_jfieldId);
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (mMatchingBeaconTypeCodeStartOffset_jfieldId == IntPtr.Zero)
					mMatchingBeaconTypeCodeStartOffset_jfieldId = JNIEnv.GetFieldID (class_ref, "mMatchingBeaconTypeCodeStartOffset", "Ljava/lang/Integer;");
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					JNIEnv.SetField (Handle, mMatchingBeaconTypeCodeStartOffset_jfieldId, native_value);
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Boxed Integer field with its own lazily cached field ID.
		/// </summary>
		[global::Android.Runtime.Register ("mPowerEndOffset")]
		protected global::Java.Lang.Integer MPowerEndOffset {
			get {
				if (mPowerEndOffset_jfieldId == IntPtr.Zero)
					mPowerEndOffset_jfieldId = JNIEnv.GetFieldID (class_ref, "mPowerEndOffset", "Ljava/lang/Integer;");
				IntPtr __ret = JNIEnv.GetObjectField (Handle, mPowerEndOffset_jfieldId);
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (mPowerEndOffset_jfieldId == IntPtr.Zero)
					mPowerEndOffset_jfieldId = JNIEnv.GetFieldID (class_ref, "mPowerEndOffset", "Ljava/lang/Integer;");
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					JNIEnv.SetField (Handle, mPowerEndOffset_jfieldId, native_value);
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Boxed Integer field read and written through the same pattern as MPowerEndOffset.
		/// </summary>
		[global::Android.Runtime.Register ("mPowerStartOffset")]
		protected global::Java.Lang.Integer MPowerStartOffset {
			get {
				if (mPowerStartOffset_jfieldId == IntPtr.Zero)
					mPowerStartOffset_jfieldId = JNIEnv.GetFieldID (class_ref, "mPowerStartOffset", "Ljava/lang/Integer;");
				IntPtr __ret = JNIEnv.GetObjectField (Handle, mPowerStartOffset_jfieldId);
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (mPowerStartOffset_jfieldId == IntPtr.Zero)
					mPowerStartOffset_jfieldId = JNIEnv.GetFieldID (class_ref, "mPowerStartOffset", "Ljava/lang/Integer;");
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					JNIEnv.SetField (Handle, mPowerStartOffset_jfieldId, native_value);
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Stored as a boxed Long (signature Ljava/lang/Long;), so it holds 64-bit values and is
		/// unboxed by the caller.
		/// </summary>
		[global::Android.Runtime.Register ("mServiceUuid")]
		protected global::Java.Lang.Long MServiceUuid {
			get {
				if (mServiceUuid_jfieldId == IntPtr.Zero)
					mServiceUuid_jfieldId = JNIEnv.GetFieldID (class_ref, "mServiceUuid", "Ljava/lang/Long;");
				IntPtr __ret = JNIEnv.GetObjectField (Handle, mServiceUuid_jfieldId);
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Long> (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (mServiceUuid_jfieldId == IntPtr.Zero)
					mServiceUuid_jfieldId = JNIEnv.GetFieldID (class_ref, "mServiceUuid", "Ljava/lang/Long;");
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					JNIEnv.SetField (Handle, mServiceUuid_jfieldId, native_value);
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Boxed Integer field; its getter and setter share one cached ID like the others.
		/// </summary>
		[global::Android.Runtime.Register ("mServiceUuidEndOffset")]
		protected global::Java.Lang.Integer MServiceUuidEndOffset {
			get {
				if (mServiceUuidEndOffset_jfieldId == IntPtr.Zero)
					mServiceUuidEndOffset_jfieldId = JNIEnv.GetFieldID (class_ref, "mServiceUuidEndOffset", "Ljava/lang/Integer;");
				IntPtr __ret = JNIEnv.GetObjectField (Handle, mServiceUuidEndOffset_jfieldId);
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (mServiceUuidEndOffset_jfieldId == IntPtr.Zero)
					mServiceUuidEndOffset_jfieldId = JNIEnv.GetFieldID (class_ref, "mServiceUuidEndOffset", "Ljava/lang/Integer;");
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					JNIEnv.SetField (Handle, mServiceUuidEndOffset_jfieldId, native_value);
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Cached ID of the no-argument Java constructor, filled on the first construction of the
		/// exact BeaconParser type.
		/// </summary>
		static IntPtr id_ctor;
		/// <summary>
		/// Delegate cache for the getDataFieldCount callback, held in a static so the delegate
		/// stays reachable for as long as Java may call it.
		/// </summary>
		static Delegate cb_getDataFieldCount;
#pragma warning disable 0169
		/// <summary>
		/// The runtime finds this method by the name given in DataFieldCount's Register attribute
		/// when it registers native methods for the Java peer of a managed subclass.
		/// </summary>
		static Delegate GetGetDataFieldCountHandler ()
		{
			if (cb_getDataFieldCount == null)
				cb_getDataFieldCount = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetDataFieldCount);
			return cb_getDataFieldCount;
		}

		/// <summary>
		/// Java calls this entry point: it finds the managed peer for native__this without taking
		/// ownership of the caller's reference, then reads the virtual DataFieldCount so a managed
		/// override supplies the value.
		/// </summary>
		static int n_GetDataFieldCount (IntPtr jnienv, IntPtr native__this)
		{
			global::AltBeaconOrg.BoundBeacon.BeaconParser __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.BeaconParser> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.DataFieldCount;
		}
#pragma warning restore 0169

		static IntPtr id_getDataFieldCount;
		/// <summary>
		/// Virtual so a subclass can override it; the base getter asks the Java object for the
		/// value.
		/// </summary>
		public virtual int DataFieldCount {
			 [global::Android.Runtime.Register ("getDataFieldCount", "()I", "GetGetDataFieldCountHandler")]
			get {
				// Only the virtual-call method ID is cached; the nonvirtual branch looks its ID up
				// on each call.
				if (id_getDataFieldCount == IntPtr.Zero)
					id_getDataFieldCount = JNIEnv.GetMethodID (class_ref, "getDataFieldCount", "()I");
				try {
				// Exact type: plain virtual call. Managed subclass: nonvirtual call against
				// ThresholdClass so the Java base implementation runs; a virtual call would reach
				// the subclass's Java override, which calls back into the managed override and
				// recurses.
				if (((object) this).GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (((global::Java.Lang.Object) this).Handle, id_getDataFieldCount);
				else
					return JNIEnv.CallNonvirtualIntMethod (((global::Java.Lang.Object) this).Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getDataFieldCount", "()I"));
				} finally {
				}
			}
		}

		/// <summary>
		/// Delegate cache for the getIdentifierCount callback, kept static for the same
		/// reachability reason as cb_getDataFieldCount.
		/// </summary>
		static Delegate cb_getIdentifierCount;
#pragma warning disable 0169
		static Delegate GetGetIdentifierCountHandler ()
		{
			if (cb_getIdentifierCount == null)
				cb_getIdentifierCount = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetIdentifierCount);
			return cb_getIdentifierCount;
		}

		/// <summary>
		/// Same callback shape as n_GetDataFieldCount, reporting IdentifierCount to Java.
		/// </summary>
		static int n_GetIdentifierCount (IntPtr jnienv, IntPtr native__this)
		{
			global::AltBeaconOrg.BoundBeacon.BeaconParser __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.BeaconParser> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.IdentifierCount;
		}
#pragma warning restore 0169

		static IntPtr id_getIdentifierCount;
		/// <summary>
		/// Int getter dispatched like DataFieldCount; overriding it changes what Java sees through
		/// the callback above.
		/// </summary>
		public virtual int IdentifierCount {
			 [global::Android.Runtime.Register ("getIdentifierCount", "()I", "GetGetIdentifierCountHandler")]
			get {
				if (id_getIdentifierCount == IntPtr.Zero)
					id_getIdentifierCount = JNIEnv.GetMethodID (class_ref, "getIdentifierCount", "()I");
				try {
				// Virtual JNI call for the exact type, nonvirtual call against the Java base class
				// for subclasses.
				if (((object) this).GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (((global::Java.Lang.Object) this).Handle, id_getIdentifierCount);
				else
					return JNIEnv.CallNonvirtualIntMethod (((global::Java.Lang.Object) this).Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getIdentifierCount", "()I"));
				} finally {
				}
			}
		}

		static Delegate cb_getMServiceUuidStartOffset;
#pragma warning disable 0169
		static Delegate GetGetMServiceUuidStartOffsetHandler ()
		{
			if (cb_getMServiceUuidStartOffset == null)
				cb_getMServiceUuidStartOffset = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetMServiceUuidStartOffset);
			return cb_getMServiceUuidStartOffset;
		}

		/// <summary>
		/// Forwards Java's getMServiceUuidStartOffset call to the managed property so an override
		/// answers it.
		/// </summary>
		static int n_GetMServiceUuidStartOffset (IntPtr jnienv, IntPtr native__this)
		{
			global::AltBeaconOrg.BoundBeacon.BeaconParser __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.BeaconParser> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.MServiceUuidStartOffset;
		}
#pragma warning restore 0169

		static IntPtr id_getMServiceUuidStartOffset;
		/// <summary>
		/// Calls the Java method getMServiceUuidStartOffset rather than reading a field directly,
		/// returning a primitive int.
		/// </summary>
		public virtual int MServiceUuidStartOffset {
			 [global::Android.Runtime.Register ("getMServiceUuidStartOffset", "()I", "GetGetMServiceUuidStartOffsetHandler")]
			get {
				if (id_getMServiceUuidStartOffset == IntPtr.Zero)
					id_getMServiceUuidStartOffset = JNIEnv.GetMethodID (class_ref, "getMServiceUuidStartOffset", "()I");
				try {
				// The Java method name is repeated as a literal in the nonvirtual lookup, so a
				// rename must change both strings.
				if (((object) this).GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (((global::Java.Lang.Object) this).Handle, id_getMServiceUuidStartOffset);
				else
					return JNIEnv.CallNonvirtualIntMethod (((global::Java.Lang.Object) this).Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getMServiceUuidStartOffset", "()I"));
				} finally {
				}
			}
		}

		/// <summary>
		/// Delegate cache for the callback returning a boxed Long.
		/// </summary>
		static Delegate cb_getMatchingBeaconTypeCode;
#pragma warning disable 0169
		static Delegate GetGetMatchingBeaconTypeCodeHandler ()
		{
			if (cb_getMatchingBeaconTypeCode == null)
				cb_getMatchingBeaconTypeCode = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetMatchingBeaconTypeCode);
			return cb_getMatchingBeaconTypeCode;
		}

		/// <summary>
		/// The managed Long result is turned into a new local reference, which Java receives as the
		/// method's return value.
		/// </summary>
		static IntPtr n_GetMatchingBeaconTypeCode (IntPtr jnienv, IntPtr native__this)
		{
			global::AltBeaconOrg.BoundBeacon.BeaconParser __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.BeaconParser> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.MatchingBeaconTypeCode);
		}
#pragma warning restore 0169

		static IntPtr id_getMatchingBeaconTypeCode;
		/// <summary>
		/// Returns a boxed Java Long rather than long, matching the Java method's
		/// ()Ljava/lang/Long; signature.
		/// </summary>
		public virtual global::Java.Lang.Long MatchingBeaconTypeCode {
			 [global::Android.Runtime.Register ("getMatchingBeaconTypeCode", "()Ljava/lang/Long;", "GetGetMatchingBeaconTypeCodeHandler")]
			get {
				if (id_getMatchingBeaconTypeCode == IntPtr.Zero)
					id_getMatchingBeaconTypeCode = JNIEnv.GetMethodID (class_ref, "getMatchingBeaconTypeCode", "()Ljava/lang/Long;");
				try {
				// CallObjectMethod returns a local reference; GetObject with TransferLocalRef
				// takes it over and wraps it as Java.Lang.Long.
				if (((object) this).GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Java.Lang.Long> (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_getMatchingBeaconTypeCode), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Java.Lang.Long> (JNIEnv.CallNonvirtualObjectMethod (((global::Java.Lang.Object) this).Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getMatchingBeaconTypeCode", "()Ljava/lang/Long;")), JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		static Delegate cb_getMatchingBeaconTypeCodeEndOffset;
#pragma warning disable 0169
		static Delegate GetGetMatchingBeaconTypeCodeEndOffsetHandler ()
		{
			if (cb_getMatchingBeaconTypeCodeEndOffset == null)
				cb_getMatchingBeaconTypeCodeEndOffset = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetMatchingBeaconTypeCodeEndOffset);
			return cb_getMatchingBeaconTypeCodeEndOffset;
		}

		/// <summary>
		/// Forwards the Java call to the managed MatchingBeaconTypeCodeEndOffset so an override
		/// supplies the int.
		/// </summary>
		static int n_GetMatchingBeaconTypeCodeEndOffset (IntPtr jnienv, IntPtr native__this)
		{
			global::AltBeaconOrg.BoundBeacon.BeaconParser __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.BeaconParser> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.MatchingBeaconTypeCodeEndOffset;
		}
#pragma warning restore 0169

		static IntPtr id_getMatchingBeaconTypeCodeEndOffset;
		/// <summary>
		/// Int getter going through the Java method, unlike the MMatchingBeaconTypeCodeEndOffset
		/// field property.
		/// </summary>
		public virtual int MatchingBeaconTypeCodeEndOffset {
			 [global::Android.Runtime.Register ("getMatchingBeaconTypeCodeEndOffset", "()I", "GetGetMatchingBeaconTypeCodeEndOffsetHandler")]
			get {
				if (id_getMatchingBeaconTypeCodeEndOffset == IntPtr.Zero)
					id_getMatchingBeaconTypeCodeEndOffset = JNIEnv.GetMethodID (class_ref, "getMatchingBeaconTypeCodeEndOffset", "()I");
				try {
				if (((object) this).GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (((global::Java.Lang.Object) this).Handle, id_getMatchingBeaconTypeCodeEndOffset);
				else
					return JNIEnv.CallNonvirtualIntMethod (((global::Java.Lang.Object) this).Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getMatchingBeaconTypeCodeEndOffset", "()I"));
				} finally {
				}
			}
		}

		static Delegate cb_getMatchingBeaconTypeCodeStartOffset;
#pragma warning disable 0169
		static Delegate GetGetMatchingBeaconTypeCodeStartOffsetHandler ()
		{
			if (cb_getMatchingBeaconTypeCodeStartOffset == null)
				cb_getMatchingBeaconTypeCodeStartOffset = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetMatchingBeaconTypeCodeStartOffset);
			return cb_getMatchingBeaconTypeCodeStartOffset;
		}

		/// <summary>
		/// Forwards the Java call to the managed MatchingBeaconTypeCodeStartOffset.
		/// </summary>
		static int n_GetMatchingBeaconTypeCodeStartOffset (IntPtr jnienv, IntPtr native__this)
		{
			global::AltBeaconOrg.BoundBeacon.BeaconParser __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.BeaconParser> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.MatchingBeaconTypeCodeStartOffset;
		}
#pragma warning restore 0169

		static IntPtr id_getMatchingBeaconTypeCodeStartOffset;
		/// <summary>
		/// Int getter through the Java method getMatchingBeaconTypeCodeStartOffset, with the usual
		/// two-way dispatch.
		/// </summary>
		public virtual int MatchingBeaconTypeCodeStartOffset {
			 [global::Android.Runtime.Register ("getMatchingBeaconTypeCodeStartOffset", "()I", "GetGetMatchingBeaconTypeCodeStartOffsetHandler")]
			get {
				if (id_getMatchingBeaconTypeCodeStartOffset == IntPtr.Zero)
					id_getMatchingBeaconTypeCodeStartOffset = JNIEnv.GetMethodID (class_ref, "getMatchingBeaconTypeCodeStartOffset", "()I");
				try {
				if (((object) this).GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (((global::Java.Lang.Object) this).Handle, id_getMatchingBeaconTypeCodeStartOffset);
				else
					return JNIEnv.CallNonvirtualIntMethod (((global::Java.Lang.Object) this).Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getMatchingBeaconTypeCodeStartOffset", "()I"));
				} finally {
				}
			}
		}

		static Delegate cb_getPowerCorrection;
#pragma warning disable 0169
		static Delegate GetGetPowerCorrectionHandler ()
		{
			if (cb_getPowerCorrection == null)
				cb_getPowerCorrection = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetPowerCorrection);
			return cb_getPowerCorrection;
		}

		/// <summary>
		/// Forwards Java's getPowerCorrection call to the managed property.
		/// </summary>
		static int n_GetPowerCorrection (IntPtr jnienv, IntPtr native__this)
		{
			global::AltBeaconOrg.BoundBeacon.BeaconParser __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.BeaconParser> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.PowerCorrection;
		}
#pragma warning restore 0169

		static IntPtr id_getPowerCorrection;
		/// <summary>
		/// Int getter dispatched through JNI like the other offset and count getters.
		/// </summary>
		public virtual int PowerCorrection {
			 [global::Android.Runtime.Register ("getPowerCorrection", "()I", "GetGetPowerCorrectionHandler")]
			get {
				if (id_getPowerCorrection == IntPtr.Zero)
					id_getPowerCorrection = JNIEnv.GetMethodID (class_ref, "getPowerCorrection", "()I");
				try {
				if (((object) this).GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (((global::Java.Lang.Object) this).Handle, id_getPowerCorrection);
				else
					return JNIEnv.CallNonvirtualIntMethod (((global::Java.Lang.Object) this).Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getPowerCorrection", "()I"));
				} finally {
				}
			}
		}

		static Delegate cb_getServiceUuid;
#pragma warning disable 0169
		static Delegate GetGetServiceUuidHandler ()
		{
			if (cb_getServiceUuid == null)
				cb_getServiceUuid = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetServiceUuid);
			return cb_getServiceUuid;
		}

		/// <summary>
		/// Converts the managed ServiceUuid result into a local reference for Java.
		/// </summary>
		static IntPtr n_GetServiceUuid (IntPtr jnienv, IntPtr native__this)
		{
			global::AltBeaconOrg.BoundBeacon.BeaconParser __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.BeaconParser> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.ServiceUuid);
		}
#pragma warning restore 0169

		static IntPtr id_getServiceUuid;
		/// <summary>
		/// Returns a boxed Java Long from getServiceUuid, wrapped with TransferLocalRef so the
		/// local reference is released by the wrapper.
		/// </summary>
		public virtual global::Java.Lang.Long ServiceUuid {
			 [global::Android.Runtime.Register ("getServiceUuid", "()Ljava/lang/Long;", "GetGetServiceUuidHandler")]
			get {
				if (id_getServiceUuid == IntPtr.Zero)
					id_getServiceUuid = JNIEnv.GetMethodID (class_ref, "getServiceUuid", "()Ljava/lang/Long;");
				try {
				if (((object) this).GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Java.Lang.Long> (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_getServiceUuid), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Java.Lang.Long> (JNIEnv.CallNonvirtualObjectMethod (((global::Java.Lang.Object) this).Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getServiceUuid", "()Ljava/lang/Long;")), JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		static Delegate cb_getServiceUuidEndOffset;
#pragma warning disable 0169
		static Delegate GetGetServiceUuidEndOffsetHandler ()
		{
			if (cb_getServiceUuidEndOffset == null)
				cb_getServiceUuidEndOffset = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetServiceUuidEndOffset);
			return cb_getServiceUuidEndOffset;
		}

		/// <summary>
		/// Forwards Java's getServiceUuidEndOffset call to the managed property.
		/// </summary>
		static int n_GetServiceUuidEndOffset (IntPtr jnienv, IntPtr native__this)
		{
			global::AltBeaconOrg.BoundBeacon.BeaconParser __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.BeaconParser> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.ServiceUuidEndOffset;
		}
#pragma warning restore 0169

		static IntPtr id_getServiceUuidEndOffset;
		/// <summary>
		/// Int getter through the Java method, separate from the direct MServiceUuidEndOffset field
		/// access.
		/// </summary>
		public virtual int ServiceUuidEndOffset {
			 [global::Android.Runtime.Register ("getServiceUuidEndOffset", "()I", "GetGetServiceUuidEndOffsetHandler")]
			get {
				if (id_getServiceUuidEndOffset == IntPtr.Zero)
					id_getServiceUuidEndOffset = JNIEnv.GetMethodID (class_ref, "getServiceUuidEndOffset", "()I");
				try {
				if (((object) this).GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (((global::Java.Lang.Object) this).Handle, id_getServiceUuidEndOffset);
				else
					return JNIEnv.CallNonvirtualIntMethod (((global::Java.Lang.Object) this).Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getServiceUuidEndOffset", "()I"));
				} finally {
				}
			}
		}

		static IntPtr id_bytesToHex_arrayB;
		/// <summary>
		/// Callback cache for the three-argument fromScanData overload; the member name spells out
		/// the Java parameter list (byte array, int, BluetoothDevice) to keep it apart from the
		/// four-argument overload.
		/// </summary>
		static Delegate cb_fromScanData_arrayBILandroid_bluetooth_BluetoothDevice_;
#pragma warning disable 0169
		static Delegate GetFromScanData_arrayBILandroid_bluetooth_BluetoothDevice_Handler ()
		{
			if (cb_fromScanData_arrayBILandroid_bluetooth_BluetoothDevice_ == null)
				cb_fromScanData_arrayBILandroid_bluetooth_BluetoothDevice_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, int, IntPtr, IntPtr>) n_FromScanData_arrayBILandroid_bluetooth_BluetoothDevice_);
			return cb_fromScanData_arrayBILandroid_bluetooth_BluetoothDevice_;
		}

		/// <summary>
		/// Rebuilds the managed arguments with DoNotTransfer because Java still owns the incoming
		/// references, then runs the managed FromScanData, which a subclass may override.
		/// </summary>
		static IntPtr n_FromScanData_arrayBILandroid_bluetooth_BluetoothDevice_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1, IntPtr native_p2)
		{
			global::AltBeaconOrg.BoundBeacon.BeaconParser __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.BeaconParser> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			byte[] p0 = (byte[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (byte));
			global::Android.Bluetooth.BluetoothDevice p2 = global::Java.Lang.Object.GetObject<global::Android.Bluetooth.BluetoothDevice> (native_p2, JniHandleOwnership.DoNotTransfer);
			global::AltBeaconOrg.BoundBeacon.Beacon __ret = __this.FromScanData (p0, p1, p2);
			// Writes the managed array back into the Java array, so any change the managed method
			// made to the bytes is seen by the Java caller; skipped when the array was null.
			if (p0 != null)
				JNIEnv.CopyArray (p0, native_p0);
			// The resulting Beacon goes back to Java as a new local reference.
			return JNIEnv.ToLocalJniHandle (__ret);
		}
#pragma warning restore 0169

		static IntPtr id_fromScanData_arrayBILandroid_bluetooth_BluetoothDevice_;
		/// <summary>
		/// Callback cache for the four-argument fromScanData overload, which adds a Beacon
		/// parameter.
		/// </summary>
		static Delegate cb_fromScanData_arrayBILandroid_bluetooth_BluetoothDevice_Lorg_altbeacon_beacon_Beacon_;
#pragma warning disable 0169
		static Delegate GetFromScanData_arrayBILandroid_bluetooth_BluetoothDevice_Lorg_altbeacon_beacon_Beacon_Handler ()
		{
			if (cb_fromScanData_arrayBILandroid_bluetooth_BluetoothDevice_Lorg_altbeacon_beacon_Beacon_ == null)
				cb_fromScanData_arrayBILandroid_bluetooth_BluetoothDevice_Lorg_altbeacon_beacon_Beacon_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, int, IntPtr, IntPtr, IntPtr>) n_FromScanData_arrayBILandroid_bluetooth_BluetoothDevice_Lorg_altbeacon_beacon_Beacon_);
			return cb_fromScanData_arrayBILandroid_bluetooth_BluetoothDevice_Lorg_altbeacon_beacon_Beacon_;
		}

		/// <summary>
		/// Same steps as the three-argument callback, with the extra Beacon also wrapped without
		/// taking ownership and the byte array copied back afterwards.
		/// </summary>
		static IntPtr n_FromScanData_arrayBILandroid_bluetooth_BluetoothDevice_Lorg_altbeacon_beacon_Beacon_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1, IntPtr native_p2, IntPtr native_p3)
		{
			global::AltBeaconOrg.BoundBeacon.BeaconParser __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.BeaconParser> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			byte[] p0 = (byte[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (byte));
			global::Android.Bluetooth.BluetoothDevice p2 = global::Java.Lang.Object.GetObject<global::Android.Bluetooth.BluetoothDevice> (native_p2, JniHandleOwnership.DoNotTransfer);
			global::AltBeaconOrg.BoundBeacon.Beacon p3 = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.Beacon> (native_p3, JniHandleOwnership.DoNotTransfer);
			global::AltBeaconOrg.BoundBeacon.Beacon __ret = __this.FromScanData (p0, p1, p2, p3);
			if (p0 != null)
				JNIEnv.CopyArray (p0, native_p0);
			return JNIEnv.ToLocalJniHandle (__ret);
		}
#pragma warning restore 0169

		static IntPtr id_fromScanData_arrayBILandroid_bluetooth_BluetoothDevice_Lorg_altbeacon_beacon_Beacon_;
		static Delegate cb_getBeaconAdvertisementData_Lorg_altbeacon_beacon_Beacon_;
#pragma warning disable 0169
		static Delegate GetGetBeaconAdvertisementData_Lorg_altbeacon_beacon_Beacon_Handler ()
		{
			if (cb_getBeaconAdvertisementData_Lorg_altbeacon_beacon_Beacon_ == null)
				cb_getBeaconAdvertisementData_Lorg_altbeacon_beacon_Beacon_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_GetBeaconAdvertisementData_Lorg_altbeacon_beacon_Beacon_);
			return cb_getBeaconAdvertisementData_Lorg_altbeacon_beacon_Beacon_;
		}

		/// <summary>
		/// Wraps the Beacon argument, runs the managed GetBeaconAdvertisementData, and returns its
		/// array to Java as a newly created Java array.
		/// </summary>
		static IntPtr n_GetBeaconAdvertisementData_Lorg_altbeacon_beacon_Beacon_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::AltBeaconOrg.BoundBeacon.BeaconParser __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.BeaconParser> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::AltBeaconOrg.BoundBeacon.Beacon p0 = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.Beacon> (native_p0, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewArray (__this.GetBeaconAdvertisementData (p0));
		}
#pragma warning restore 0169

		static IntPtr id_getBeaconAdvertisementData_Lorg_altbeacon_beacon_Beacon_;
		/// <summary>
		/// Method ID for the virtual-call path of GetHardwareAssistManufacturers.
		/// </summary>
		static IntPtr id_getHardwareAssistManufacturers;
		static Delegate cb_getHardwareAssistManufacturers;
#pragma warning disable 0169
		static Delegate GetGetHardwareAssistManufacturersHandler ()
		{
			if (cb_getHardwareAssistManufacturers == null)
				cb_getHardwareAssistManufacturers = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetHardwareAssistManufacturers);
			return cb_getHardwareAssistManufacturers;
		}

		/// <summary>
		/// Passes the managed int[] result to Java as a newly created Java array.
		/// </summary>
		static IntPtr n_GetHardwareAssistManufacturers (IntPtr jnienv, IntPtr native__this)
		{
			global::AltBeaconOrg.BoundBeacon.BeaconParser __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.BeaconParser> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewArray (__this.GetHardwareAssistManufacturers ());
		}
#pragma warning restore 0169

		/// <summary>
		/// Calls the Java getter and converts the returned Java int array into an int[].
		/// </summary>
		[global::Android.Runtime.Register ("getHardwareAssistManufacturers", "()[I", "GetGetHardwareAssistManufacturersHandler")]
		public virtual int[] GetHardwareAssistManufacturers ()
		{
			if (id_getHardwareAssistManufacturers == IntPtr.Zero)
				id_getHardwareAssistManufacturers = JNIEnv.GetMethodID (class_ref, "getHardwareAssistManufacturers", "()[I");
			try {
				// GetArray with TransferLocalRef builds the int[] and releases the local
				// reference; the nonvirtual branch again serves managed subclasses.
				if (((object) this).GetType () == ThresholdType)
					return (int[]) JNIEnv.GetArray (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_getHardwareAssistManufacturers), JniHandleOwnership.TransferLocalRef, typeof (int));
				else
					return (int[]) JNIEnv.GetArray (JNIEnv.CallNonvirtualObjectMethod (((global::Java.Lang.Object) this).Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getHardwareAssistManufacturers", "()[I")), JniHandleOwnership.TransferLocalRef, typeof (int));
			} finally {
			}
		}

		/// <summary>
		/// Method ID for getIdentifierByteCount(int), cached on first use.
		/// </summary>
		static IntPtr id_getIdentifierByteCount_I;
		static Delegate cb_getIdentifierByteCount_I;
#pragma warning disable 0169
		static Delegate GetGetIdentifierByteCount_IHandler ()
		{
			if (cb_getIdentifierByteCount_I == null)
				cb_getIdentifierByteCount_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, int>) n_GetIdentifierByteCount_I);
			return cb_getIdentifierByteCount_I;
		}

		/// <summary>
		/// Passes the int argument straight to the managed GetIdentifierByteCount and returns its
		/// int result to Java.
		/// </summary>
		static int n_GetIdentifierByteCount_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::AltBeaconOrg.BoundBeacon.BeaconParser __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.BeaconParser> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.GetIdentifierByteCount (p0);
		}
#pragma warning restore 0169

		static IntPtr id_longToByteArray_JI;
		static IntPtr id_longToByteArray_JIZ;
		/// <summary>
		/// Delegate cache for the setAllowPduOverflow callback, which returns nothing to Java.
		/// </summary>
		static Delegate cb_setAllowPduOverflow_Ljava_lang_Boolean_;
#pragma warning disable 0169
		static Delegate GetSetAllowPduOverflow_Ljava_lang_Boolean_Handler ()
		{
			if (cb_setAllowPduOverflow_Ljava_lang_Boolean_ == null)
				cb_setAllowPduOverflow_Ljava_lang_Boolean_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetAllowPduOverflow_Ljava_lang_Boolean_);
			return cb_setAllowPduOverflow_Ljava_lang_Boolean_;
		}

		/// <summary>
		/// Wraps the boxed Boolean argument without ownership and calls the managed
		/// SetAllowPduOverflow.
		/// </summary>
		static void n_SetAllowPduOverflow_Ljava_lang_Boolean_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::AltBeaconOrg.BoundBeacon.BeaconParser __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.BeaconParser> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Java.Lang.Boolean p0 = global::Java.Lang.Object.GetObject<global::Java.Lang.Boolean> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetAllowPduOverflow (p0);
		}
#pragma warning restore 0169

		static IntPtr id_setAllowPduOverflow_Ljava_lang_Boolean_;
		/// <summary>
		/// Delegate cache for the setBeaconLayout callback, which takes a Java string and returns a
		/// parser.
		/// </summary>
		static Delegate cb_setBeaconLayout_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetBeaconLayout_Ljava_lang_String_Handler ()
		{
			if (cb_setBeaconLayout_Ljava_lang_String_ == null)
				cb_setBeaconLayout_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_SetBeaconLayout_Ljava_lang_String_);
			return cb_setBeaconLayout_Ljava_lang_String_;
		}

		/// <summary>
		/// Converts the Java string to a managed string, runs SetBeaconLayout, and hands the parser
		/// it returns back to Java as a local reference.
		/// </summary>
		static IntPtr n_SetBeaconLayout_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::AltBeaconOrg.BoundBeacon.BeaconParser __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.BeaconParser> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			global::AltBeaconOrg.BoundBeacon.BeaconParser __ret = __this.SetBeaconLayout (p0);
			return JNIEnv.ToLocalJniHandle (__ret);
		}
#pragma warning restore 0169

		static IntPtr id_setBeaconLayout_Ljava_lang_String_;
		static Delegate cb_setHardwareAssistManufacturerCodes_arrayI;
#pragma warning disable 0169
		static Delegate GetSetHardwareAssistManufacturerCodes_arrayIHandler ()
		{
			if (cb_setHardwareAssistManufacturerCodes_arrayI == null)
				cb_setHardwareAssistManufacturerCodes_arrayI = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetHardwareAssistManufacturerCodes_arrayI);
			return cb_setHardwareAssistManufacturerCodes_arrayI;
		}

		/// <summary>
		/// Converts the Java int array to int[], calls the managed
		/// SetHardwareAssistManufacturerCodes, then copies the array back.
		/// </summary>
		static void n_SetHardwareAssistManufacturerCodes_arrayI (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::AltBeaconOrg.BoundBeacon.BeaconParser __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.BeaconParser> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			int[] p0 = (int[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (int));
			__this.SetHardwareAssistManufacturerCodes (p0);
			// The copy-back lets edits the managed method made to the array reach the Java caller,
			// as in the fromScanData callbacks.
			if (p0 != null)
				JNIEnv.CopyArray (p0, native_p0);
		}
#pragma warning restore 0169

		static IntPtr id_setHardwareAssistManufacturerCodes_arrayI;
		static Delegate cb_setMatchingBeaconTypeCode_Ljava_lang_Long_;
#pragma warning disable 0169
		static Delegate GetSetMatchingBeaconTypeCode_Ljava_lang_Long_Handler ()
		{
			if (cb_setMatchingBeaconTypeCode_Ljava_lang_Long_ == null)
				cb_setMatchingBeaconTypeCode_Ljava_lang_Long_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_SetMatchingBeaconTypeCode_Ljava_lang_Long_);
			return cb_setMatchingBeaconTypeCode_Ljava_lang_Long_;
		}

		/// <summary>
		/// Wraps the boxed Long argument, runs SetMatchingBeaconTypeCode, and returns the resulting
		/// parser to Java as a local reference.
		/// </summary>
		static IntPtr n_SetMatchingBeaconTypeCode_Ljava_lang_Long_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::AltBeaconOrg.BoundBeacon.BeaconParser __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.BeaconParser> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Java.Lang.Long p0 = global::Java.Lang.Object.GetObject<global::Java.Lang.Long> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::AltBeaconOrg.BoundBeacon.BeaconParser __ret = __this.SetMatchingBeaconTypeCode (p0);
			return JNIEnv.ToLocalJniHandle (__ret);
		}
#pragma warning restore 0169

		static IntPtr id_setMatchingBeaconTypeCode_Ljava_lang_Long_;

		[global::Android.Runtime.Register ("org/altbeacon/beacon/BeaconParser$BeaconLayoutException", DoNotGenerateAcw=true)]
		public partial class BeaconLayoutException : global::Java.Lang.RuntimeException {
			/// <summary>
			/// Wraps an existing Java exception object, with transfer describing ownership of the
			/// incoming reference.
			/// </summary>
			protected BeaconLayoutException (System.IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer) {}

			/// <summary>
			/// Separate cached class reference for the nested Java class; the new modifier keeps it
			/// apart from RuntimeException's member.
			/// </summary>
			internal static new IntPtr java_class_handle;
			internal static new IntPtr class_ref {
				get {
					// The $ in the name is how JNI spells a nested Java class inside BeaconParser.
					return JNIEnv.FindClass ("org/altbeacon/beacon/BeaconParser$BeaconLayoutException", ref java_class_handle);
				}
			}

			/// <summary>
			/// Nonvirtual calls for subclasses of this exception would target the nested Java
			/// class.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				// Compared with the runtime type to decide between virtual and nonvirtual
				// dispatch, as in the outer class.
				get { return typeof (BeaconLayoutException); }
			}

			static IntPtr id_ctor_Ljava_lang_String_;
		}

	}
}
