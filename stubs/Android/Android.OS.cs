// Stand-in for Mono.Android's Android.OS: Bundle (real key/value store), Build (the device facts),
// Environment (external storage is a real folder under Context.DataDirectory) and the Vibrator device.
using System;
using System.Collections.Generic;
using System.IO;
using Android.Runtime;

namespace Android.OS
{
	public interface IParcelable : IJavaObject
	{
	}

	public interface IBinder : IJavaObject
	{
	}

	public sealed class Bundle : Java.Lang.Object, IParcelable
	{
		readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public Bundle()
		{
		}

		public bool ContainsKey(string key) => values.ContainsKey(key);
		/// <summary>
		/// A copy here, so removing from it leaves the bundle unchanged, unlike Android's key set,
		/// which is backed by the bundle.
		/// </summary>
		public ICollection<string> KeySet() => new List<string>(values.Keys);
		public void Remove(string key) => values.Remove(key);
		public void PutAll(Bundle bundle) { foreach (var kv in bundle.values) values[kv.Key] = kv.Value; }

		public void PutString(string key, string value) => values[key] = value;
		public void PutInt(string key, int value) => values[key] = value;
		public void PutBoolean(string key, bool value) => values[key] = value;
		public void PutParcelable(string key, IParcelable value) => values[key] = value;

		public string GetString(string key) => values.TryGetValue(key, out var v) ? v as string : null;
		public int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
		public bool GetBoolean(string key, bool defaultValue = false) => values.TryGetValue(key, out var v) && v is bool b ? b : defaultValue;
		public IParcelable GetParcelable(string key) => values.TryGetValue(key, out var v) ? v as IParcelable : null;
	}

	public enum BuildVersionCodes
	{
		Kitkat = 19,
		Lollipop = 21,
		M = 23,
		N = 24,
		O = 26,
	}

	/// <summary>The device's build facts.</summary>
	public static class Build
	{
		public static string Model { get; } = "ElteVan Stand-in";

		public static class VERSION
		{
			public static BuildVersionCodes SdkInt { get; } = BuildVersionCodes.O;
			public static string Release { get; } = "8.0";
		}
	}

	/// <summary>External storage is the folder sdcard under Context.DataDirectory, always mounted.</summary>
	public static class Environment
	{
		public const string MediaMounted = "mounted";
		public const string MediaMountedReadOnly = "mounted_ro";

		public static string ExternalStorageState { get; } = MediaMounted;

		public static Java.IO.File ExternalStorageDirectory
		{
			get
			{
				var path = Path.Combine(Android.Content.Context.DataDirectory, "sdcard");
				Directory.CreateDirectory(path);
				return new Java.IO.File(path);
			}
		}
	}

	/// <summary>The vibrator: it does nothing.</summary>
	public class Vibrator : Java.Lang.Object
	{
		internal static readonly Vibrator Instance = new Vibrator();

		public void Vibrate(long milliseconds)
		{
		}
	}

	/// <summary>
	/// An empty class in this stub, so nothing can be posted to it. Android's Handler queues
	/// messages and runnables on a Looper's thread.
	/// </summary>
	public class Handler : Java.Lang.Object
	{
	}
}
