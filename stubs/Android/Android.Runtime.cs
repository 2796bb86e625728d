// Stand-in for Mono.Android's Android.Runtime: the JNI glue types. There is no Java VM here, so JNIEnv is inert:
// every handle is IntPtr.Zero and every call answers the type's default. Managed peers keep their own state.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Android.Runtime
{
	public interface IJavaObject : IDisposable
	{
		IntPtr Handle { get; }
	}

	public enum JniHandleOwnership
	{
		DoNotTransfer = 0,
		TransferLocalRef = 1,
		TransferGlobalRef = 2,
	}

	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Constructor | AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
	public sealed class RegisterAttribute : Attribute
	{
		public RegisterAttribute(string name) { Name = name; }
		public RegisterAttribute(string name, string signature, string connector) : this(name) { Signature = signature; Connector = connector; }
		public string Name { get; }
		public string Signature { get; set; }
		public string Connector { get; set; }
		public bool DoNotGenerateAcw { get; set; }
	}

	[AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.Property | AttributeTargets.Field)]
	public sealed class GeneratedEnumAttribute : Attribute
	{
	}

	public struct JValue
	{
		readonly long value;
		public JValue(bool value) { this.value = value ? 1 : 0; }
		public JValue(int value) { this.value = value; }
		public JValue(long value) { this.value = value; }
		public JValue(IntPtr value) { this.value = (long)value; }
		public JValue(IJavaObject value) { this.value = value == null ? 0 : (long)value.Handle; }
	}

	public static class JNINativeWrapper
	{
		/// <summary>
		/// Returns the delegate unchanged. Xamarin.Android wraps it so that managed exceptions are
		/// caught before they reach Java.
		/// </summary>
		public static Delegate CreateDelegate(Delegate dlg) => dlg;
	}

	/// <summary>Inert JNI: lookups give IntPtr.Zero, calls give default values, writes are dropped.</summary>
	public static class JNIEnv
	{
		public static IntPtr FindClass(string classname) => IntPtr.Zero;
		/// <summary>
		/// Hands back the cached handle as given, so a zero cache stays zero. Xamarin.Android looks
		/// the class up and fills the cache when it is empty.
		/// </summary>
		public static IntPtr FindClass(string classname, ref IntPtr cachedJniClassHandle) => cachedJniClassHandle;
		public static IntPtr GetMethodID(IntPtr kls, string name, string signature) => IntPtr.Zero;
		public static IntPtr GetStaticMethodID(IntPtr kls, string name, string signature) => IntPtr.Zero;
		public static IntPtr GetFieldID(IntPtr kls, string name, string signature) => IntPtr.Zero;
		public static IntPtr GetStaticFieldID(IntPtr kls, string name, string signature) => IntPtr.Zero;
		public static IntPtr GetObjectClass(IntPtr jobject) => IntPtr.Zero;
		public static IntPtr NewGlobalRef(IntPtr jobject) => jobject;
		public static void DeleteGlobalRef(IntPtr jobject) { }
		public static void DeleteLocalRef(IntPtr jobject) { }
		/// <summary>
		/// True for every pair of handles in this stub; the real call asks the VM whether the
		/// object is an instance of the class.
		/// </summary>
		public static bool IsInstanceOf(IntPtr obj, IntPtr clazz) => true;
		public static string GetClassNameFromInstance(IntPtr jobject) => null;

		public static void CallVoidMethod(IntPtr jobject, IntPtr jmethod, params JValue[] parms) { }
		public static bool CallBooleanMethod(IntPtr jobject, IntPtr jmethod, params JValue[] parms) => false;
		public static int CallIntMethod(IntPtr jobject, IntPtr jmethod, params JValue[] parms) => 0;
		public static long CallLongMethod(IntPtr jobject, IntPtr jmethod, params JValue[] parms) => 0;
		public static IntPtr CallObjectMethod(IntPtr jobject, IntPtr jmethod, params JValue[] parms) => IntPtr.Zero;
		public static void CallNonvirtualVoidMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod, params JValue[] parms) { }
		public static bool CallNonvirtualBooleanMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod, params JValue[] parms) => false;
		public static int CallNonvirtualIntMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod, params JValue[] parms) => 0;
		public static long CallNonvirtualLongMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod, params JValue[] parms) => 0;
		public static IntPtr CallNonvirtualObjectMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod, params JValue[] parms) => IntPtr.Zero;
		public static IntPtr CallStaticObjectMethod(IntPtr jclass, IntPtr jmethod, params JValue[] parms) => IntPtr.Zero;

		public static IntPtr GetObjectField(IntPtr jobject, IntPtr jfieldID) => IntPtr.Zero;
		public static bool GetBooleanField(IntPtr jobject, IntPtr jfieldID) => false;
		public static long GetLongField(IntPtr jobject, IntPtr jfieldID) => 0;
		public static long GetStaticLongField(IntPtr jclass, IntPtr jfieldID) => 0;
		public static void SetField(IntPtr jobject, IntPtr jfieldID, IntPtr val) { }
		public static void SetField(IntPtr jobject, IntPtr jfieldID, bool val) { }
		public static void SetField(IntPtr jobject, IntPtr jfieldID, int val) { }
		public static void SetField(IntPtr jobject, IntPtr jfieldID, long val) { }
		public static void SetStaticField(IntPtr jclass, IntPtr jfieldID, long val) { }

		public static IntPtr StartCreateInstance(Type type, string jniCtorSignature, params JValue[] constructorParameters) => IntPtr.Zero;
		public static IntPtr StartCreateInstance(IntPtr jclass, IntPtr constructorId, params JValue[] constructorParameters) => IntPtr.Zero;
		public static void FinishCreateInstance(IntPtr instance, string jniCtorSignature, params JValue[] constructorParameters) { }
		public static void FinishCreateInstance(IntPtr instance, IntPtr jclass, IntPtr constructorId, params JValue[] constructorParameters) { }

		public static IntPtr ToLocalJniHandle(IJavaObject value) => value == null ? IntPtr.Zero : value.Handle;
		public static string GetString(IntPtr value, JniHandleOwnership transfer) => null;
		public static Array GetArray(IntPtr array_ptr, JniHandleOwnership transfer, Type element_type) => null;
		public static void CopyArray(byte[] src, IntPtr dest) { }
		public static void CopyArray(int[] src, IntPtr dest) { }
		public static IntPtr NewArray(byte[] array) => IntPtr.Zero;
		public static IntPtr NewArray(int[] array) => IntPtr.Zero;
	}

	public static class JavaList
	{
		public static IList FromJniHandle(IntPtr handle, JniHandleOwnership transfer) => null;
		public static IntPtr ToLocalJniHandle(IList items) => IntPtr.Zero;
	}

	public static class JavaArray<T>
	{
		public static IList<T> FromJniHandle(IntPtr handle, JniHandleOwnership transfer) => null;
		public static IntPtr ToLocalJniHandle(IList<T> value) => IntPtr.Zero;
	}

	public static class JavaCollection<T>
	{
		public static ICollection<T> FromJniHandle(IntPtr handle, JniHandleOwnership transfer) => null;
		public static IntPtr ToLocalJniHandle(ICollection<T> items) => IntPtr.Zero;
	}

	public static class ResourceIdManager
	{
		/// <summary>
		/// Does nothing here. In Xamarin.Android this updates the app's resource id fields at
		/// startup.
		/// </summary>
		public static void UpdateIdValues() { }
	}

	public static class Extensions
	{
		public static TResult JavaCast<TResult>(this IJavaObject instance) where TResult : class, IJavaObject
			=> global::Java.Interop.JavaObjectExtensions.JavaCast<TResult>(instance);
	}
}
