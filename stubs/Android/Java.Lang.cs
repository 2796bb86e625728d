// Stand-in for Mono.Android's Java.Lang: the managed peer base class and the boxed values the glue passes.
// With no Java VM, a peer's Handle stays IntPtr.Zero and GetObject of a zero handle is null, as in Mono.Android.
using System;
using Android.Runtime;

namespace Java.Lang
{
	[Register("java/lang/Object", DoNotGenerateAcw = true)]
	public class Object : IJavaObject, IDisposable
	{
		IntPtr handle;

		public Object()
		{
		}

		protected Object(IntPtr handle, JniHandleOwnership transfer)
		{
			this.handle = handle;
		}

		public IntPtr Handle => handle;

		protected virtual IntPtr ThresholdClass => IntPtr.Zero;

		protected virtual System.Type ThresholdType => typeof(Object);

		protected void SetHandle(IntPtr value, JniHandleOwnership transfer)
		{
			handle = value;
		}

		/// <summary>
		/// Null for every handle, not only IntPtr.Zero; Mono.Android returns the managed peer of a
		/// nonzero handle.
		/// </summary>
		public static T GetObject<T>(IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject => null;

		public static T GetObject<T>(IntPtr jnienv, IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject => null;

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
		}

		public static explicit operator int(Object value)
		{
			if (value is Integer i)
				return i.IntValue();
			throw new InvalidCastException();
		}
	}

	[Register("java/lang/Boolean", DoNotGenerateAcw = true)]
	public sealed class Boolean : Object
	{
		public static readonly Boolean True = new Boolean(true);
		public static readonly Boolean False = new Boolean(false);
		readonly bool value;

		public Boolean(bool value) { this.value = value; }

		public override string ToString() => value ? "true" : "false";
	}

	[Register("java/lang/Integer", DoNotGenerateAcw = true)]
	public sealed class Integer : Object
	{
		readonly int value;

		public Integer(int value) { this.value = value; }

		public int IntValue() => value;

		public override string ToString() => value.ToString();
	}

	[Register("java/lang/Long", DoNotGenerateAcw = true)]
	public sealed class Long : Object
	{
		readonly long value;

		public Long(long value) { this.value = value; }

		public override string ToString() => value.ToString();
	}

	[Register("java/lang/Class", DoNotGenerateAcw = true)]
	public sealed class Class : Object
	{
		Class(System.Type type) { ManagedType = type; }

		internal System.Type ManagedType { get; }

		/// <summary>
		/// The managed full name, where Mono.Android's Class gives the Java class name.
		/// </summary>
		public string Name => ManagedType.FullName;

		public static Class FromType(System.Type type) => new Class(type);
	}

	[Register("java/lang/Throwable", DoNotGenerateAcw = true)]
	public class Throwable : System.Exception, IJavaObject
	{
		IntPtr handle;

		public Throwable()
		{
		}

		public Throwable(string message) : base(message)
		{
		}

		protected Throwable(IntPtr javaReference, JniHandleOwnership transfer)
		{
			handle = javaReference;
		}

		public IntPtr Handle => handle;

		protected virtual IntPtr ThresholdClass => IntPtr.Zero;

		protected virtual System.Type ThresholdType => typeof(Throwable);

		public void Dispose()
		{
		}
	}

	[Register("java/lang/RuntimeException", DoNotGenerateAcw = true)]
	public class RuntimeException : Throwable
	{
		public RuntimeException()
		{
		}

		public RuntimeException(string message) : base(message)
		{
		}

		protected RuntimeException(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}
	}
}
