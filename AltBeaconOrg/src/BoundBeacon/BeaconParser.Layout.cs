/*
 * Does BeaconParser's layout work in managed code, while its remaining methods still forward to
 * the Java peer through JNI. SetBeaconLayout turns a comma-separated layout string into Field
 * records. It swaps them in only when the whole string parses and contains an 'm' term.
 * FromScanData slides along the scan record looking for the matcher bytes and, at the first hit,
 * reads every field at its offset from that position. GetIdentifierByteCount reads the same stored
 * layout, so it reflects the last successful SetBeaconLayout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Runtime;

namespace AltBeaconOrg.BoundBeacon {

	/// <summary>
	/// The layout work of BeaconParser, done in managed code: SetBeaconLayout reads the layout
	/// terms and FromScanData finds a matching advertisement in the scan record and reads its
	/// identifiers and power from the offsets the layout gives.
	/// </summary>
	public partial class BeaconParser {

		/// <summary>
		/// Holds one layout term. Kind is the term's first letter, Start and End are inclusive
		/// offsets from the match position, Match holds the bytes after '=', and Correction is the
		/// number after a second ':'.
		/// </summary>
		class Field {
			public char Kind;
			public int Start, End;
			public bool LittleEndian;
			public byte[] Match;
			public int Correction;
		}

		/// <summary>
		/// Stays empty until a layout is set. Until then, FromScanData finds no matcher and returns
		/// null.
		/// </summary>
		readonly List<Field> layout = new List<Field> ();

		[Register ("setBeaconLayout", "(Ljava/lang/String;)Lorg/altbeacon/beacon/BeaconParser;", "GetSetBeaconLayout_Ljava_lang_String_Handler")]
		public virtual BeaconParser SetBeaconLayout (string p0)
		{
			var fields = new List<Field> ();
			foreach (var term in p0.Split (',')) {
				// Splitting only on the first ':' keeps a later ':correction' inside parts[1]. A
				// term without any ':' is skipped without error.
				var parts = term.Trim ().Split (new[] { ':' }, 2);
				if (parts.Length < 2)
					continue;
				// Traces "p:24-24:-59": range[0] is "24-24:-59", bounds is ["24-24", "-59"] and
				// ends is ["24", "24"]. This gives Start 24, End 24 and Correction -59.
				var range = parts [1].Split ('=');
				var bounds = range [0].Split (':');
				var ends = bounds [0].Split ('-');
				if (ends.Length != 2)
					throw new BeaconLayoutException ("Cannot parse layout term: " + term);
				// An 'l' after the end offset sets little endian, and a 'v' there is only
				// stripped. int.Parse throws FormatException on a missing or non-numeric offset.
				var field = new Field { Kind = parts [0] [0], Start = int.Parse (ends [0]), End = int.Parse (ends [1].TrimEnd ('l', 'v')), LittleEndian = ends [1].Contains ("l") };
				if (range.Length > 1)
					field.Match = Enumerable.Range (0, range [1].Length / 2).Select (i => Convert.ToByte (range [1].Substring (i * 2, 2), 16)).ToArray ();
				if (bounds.Length > 1)
					field.Correction = int.Parse (bounds [1]);
				fields.Add (field);
			}
			// The check runs on the local list, so a failing layout leaves the previous one in
			// place.
			if (!fields.Any (f => f.Kind == 'm'))
				throw new BeaconLayoutException ("You must supply a matching beacon type expression with a prefix of 'm:'");
			layout.Clear ();
			layout.AddRange (fields);
			// Returns this so calls can chain, as the BeaconManager constructor does.
			return this;
		}

		[Register ("fromScanData", "([BILandroid/bluetooth/BluetoothDevice;)Lorg/altbeacon/beacon/Beacon;", "GetFromScanData_arrayBILandroid_bluetooth_BluetoothDevice_Handler")]
		public virtual global::AltBeaconOrg.BoundBeacon.Beacon FromScanData (byte[] p0, int p1, global::Android.Bluetooth.BluetoothDevice p2)
		{
			// Fills a new Beacon, and answers null when no match is found.
			return FromScanData (p0, p1, p2, new global::AltBeaconOrg.BoundBeacon.Beacon ());
		}

		/// <summary>Fills p3 from the first place in the scan record where the matcher bytes stand, or answers null.</summary>
		[Register ("fromScanData", "([BILandroid/bluetooth/BluetoothDevice;Lorg/altbeacon/beacon/Beacon;)Lorg/altbeacon/beacon/Beacon;", "GetFromScanData_arrayBILandroid_bluetooth_BluetoothDevice_Lorg_altbeacon_beacon_Beacon_Handler")]
		public virtual global::AltBeaconOrg.BoundBeacon.Beacon FromScanData (byte[] p0, int p1, global::Android.Bluetooth.BluetoothDevice p2, global::AltBeaconOrg.BoundBeacon.Beacon p3)
		{
			var matcher = layout.FirstOrDefault (f => f.Kind == 'm');
			if (matcher == null || p0 == null)
				return null;
			// last is the largest End of any field, and the loop keeps s + last inside the record.
			// For example, a 30-byte record with last 25 tries s = 0 to 4.
			int last = layout.Max (f => f.End);
			for (int s = 0; s + last < p0.Length; s++) {
				// Every Match byte must equal the record byte at s + Start + i. Otherwise the next
				// start position is tried.
				if (!matcher.Match.Select ((b, i) => p0 [s + matcher.Start + i] == b).All (m => m))
					continue;
				// Identifiers are cleared only after a match, so a reused p3 keeps its old
				// identifiers when null is returned.
				p3.Identifiers.Clear ();
				foreach (var f in layout) {
					// Takes End - Start + 1 bytes. A term of 4-19 gives 16 bytes, which
					// Identifier.ToString prints as a UUID.
					var bytes = p0.Skip (s + f.Start).Take (f.End - f.Start + 1).ToArray ();
					// The bytes are reversed so the Identifier always holds big-endian bytes.
					if (f.LittleEndian)
						Array.Reverse (bytes);
					// Only 'i' and 'p' terms set values. TxPower reads the first byte as signed
					// and adds Correction, so byte c5 with correction 0 gives -59.
					if (f.Kind == 'i')
						p3.Identifiers.Add (new Identifier (bytes));
					else if (f.Kind == 'p')
						p3.TxPower = (sbyte) bytes [0] + f.Correction;
				}
				p3.Rssi = p1;
				// The address is null when no device is passed.
				p3.BluetoothAddress = p2?.Address;
				return p3;
			}
			return null;
		}

		[Register ("getIdentifierByteCount", "(I)I", "GetGetIdentifierByteCount_IHandler")]
		public virtual int GetIdentifierByteCount (int p0)
		{
			// p0 counts identifier terms from 0 in layout order. ElementAt throws
			// ArgumentOutOfRangeException past the last one.
			var field = layout.Where (f => f.Kind == 'i').ElementAt (p0);
			// The offsets are inclusive, so 4-19 is 16 bytes.
			return field.End - field.Start + 1;
		}

		[Register ("getBeaconAdvertisementData", "(Lorg/altbeacon/beacon/Beacon;)[B", "GetGetBeaconAdvertisementData_Lorg_altbeacon_beacon_Beacon_Handler")]
		public virtual unsafe byte[] GetBeaconAdvertisementData (global::AltBeaconOrg.BoundBeacon.Beacon p0)
		{
			if (id_getBeaconAdvertisementData_Lorg_altbeacon_beacon_Beacon_ == IntPtr.Zero)
				id_getBeaconAdvertisementData_Lorg_altbeacon_beacon_Beacon_ = JNIEnv.GetMethodID (class_ref, "getBeaconAdvertisementData", "(Lorg/altbeacon/beacon/Beacon;)[B");
			try {
				JValue[] __args = new JValue [1];
				__args [0] = new JValue (p0);
				// GetArray copies the returned Java byte array into a managed array.
				// TransferLocalRef releases the local reference the call returned.
				if (((object) this).GetType () == ThresholdType)
					return (byte[]) JNIEnv.GetArray (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_getBeaconAdvertisementData_Lorg_altbeacon_beacon_Beacon_, __args), JniHandleOwnership.TransferLocalRef, typeof (byte));
				else
					return (byte[]) JNIEnv.GetArray (JNIEnv.CallNonvirtualObjectMethod (((global::Java.Lang.Object) this).Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getBeaconAdvertisementData", "(Lorg/altbeacon/beacon/Beacon;)[B"), __args), JniHandleOwnership.TransferLocalRef, typeof (byte));
			} finally {
			}
		}

		[Register ("setAllowPduOverflow", "(Ljava/lang/Boolean;)V", "GetSetAllowPduOverflow_Ljava_lang_Boolean_Handler")]
		public virtual unsafe void SetAllowPduOverflow (global::Java.Lang.Boolean p0)
		{
			if (id_setAllowPduOverflow_Ljava_lang_Boolean_ == IntPtr.Zero)
				id_setAllowPduOverflow_Ljava_lang_Boolean_ = JNIEnv.GetMethodID (class_ref, "setAllowPduOverflow", "(Ljava/lang/Boolean;)V");
			try {
				JValue[] __args = new JValue [1];
				__args [0] = new JValue (p0);
				if (((object) this).GetType () == ThresholdType)
					JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_setAllowPduOverflow_Ljava_lang_Boolean_, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod (((global::Java.Lang.Object) this).Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setAllowPduOverflow", "(Ljava/lang/Boolean;)V"), __args);
			} finally {
			}
		}

		[Register ("setHardwareAssistManufacturerCodes", "([I)V", "GetSetHardwareAssistManufacturerCodes_arrayIHandler")]
		public virtual unsafe void SetHardwareAssistManufacturerCodes (int[] p0)
		{
			if (id_setHardwareAssistManufacturerCodes_arrayI == IntPtr.Zero)
				id_setHardwareAssistManufacturerCodes_arrayI = JNIEnv.GetMethodID (class_ref, "setHardwareAssistManufacturerCodes", "([I)V");
			// The managed ints are copied into a new Java array for the call. The finally block
			// deletes that local reference even if the call throws.
			IntPtr native_p0 = JNIEnv.NewArray (p0);
			try {
				JValue[] __args = new JValue [1];
				__args [0] = new JValue (native_p0);
				if (((object) this).GetType () == ThresholdType)
					JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_setHardwareAssistManufacturerCodes_arrayI, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod (((global::Java.Lang.Object) this).Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setHardwareAssistManufacturerCodes", "([I)V"), __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		[Register ("setMatchingBeaconTypeCode", "(Ljava/lang/Long;)Lorg/altbeacon/beacon/BeaconParser;", "GetSetMatchingBeaconTypeCode_Ljava_lang_Long_Handler")]
		public virtual unsafe global::AltBeaconOrg.BoundBeacon.BeaconParser SetMatchingBeaconTypeCode (global::Java.Lang.Long p0)
		{
			if (id_setMatchingBeaconTypeCode_Ljava_lang_Long_ == IntPtr.Zero)
				id_setMatchingBeaconTypeCode_Ljava_lang_Long_ = JNIEnv.GetMethodID (class_ref, "setMatchingBeaconTypeCode", "(Ljava/lang/Long;)Lorg/altbeacon/beacon/BeaconParser;");
			try {
				JValue[] __args = new JValue [1];
				__args [0] = new JValue (p0);
				// GetObject wraps the returned Java reference as a managed BeaconParser and takes
				// over the local reference.
				if (((object) this).GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.BeaconParser> (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_setMatchingBeaconTypeCode_Ljava_lang_Long_, __args), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.BeaconParser> (JNIEnv.CallNonvirtualObjectMethod (((global::Java.Lang.Object) this).Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setMatchingBeaconTypeCode", "(Ljava/lang/Long;)Lorg/altbeacon/beacon/BeaconParser;"), __args), JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		public partial class BeaconLayoutException {
			/// <summary>
			/// The message is passed on to the base exception.
			/// </summary>
			public BeaconLayoutException (string p0) : base (p0)
			{
			}
		}
	}
}
