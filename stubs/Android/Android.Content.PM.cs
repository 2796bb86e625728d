// Stand-in for Mono.Android's Android.Content.PM and Android.Content.Res: the package manager (component
// enabled state kept for real, the device's features), resources and assets.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace Android.Content.PM
{
	public class PackageManager : Java.Lang.Object
	{
		public const string FeatureBluetoothLe = "android.hardware.bluetooth_le";

		internal static readonly PackageManager Instance = new PackageManager();
		readonly Dictionary<string, ComponentEnabledState> states = new Dictionary<string, ComponentEnabledState>();

		public bool HasSystemFeature(string name) => name == FeatureBluetoothLe;

		public void SetComponentEnabledSetting(ComponentName componentName, ComponentEnabledState newState, ComponentEnableOption flags)
		{
			lock (states)
				states[componentName.ClassName] = newState;
		}

		/// <summary>Whether a manifest component runs: its set state, else its attribute's Enabled.</summary>
		internal bool IsEnabled(Type component)
		{
			ComponentEnabledState state;
			lock (states)
				states.TryGetValue(component.FullName, out state);
			if (state != ComponentEnabledState.Default)
				return state == ComponentEnabledState.Enabled;
			return component.GetCustomAttribute<BroadcastReceiverAttribute>()?.Enabled ?? true;
		}
	}

	public enum ComponentEnabledState
	{
		Default = 0,
		Enabled = 1,
		Disabled = 2,
	}

	[Flags]
	public enum ComponentEnableOption
	{
		DontKillApp = 1,
	}

	public enum Permission
	{
		Denied = -1,
		Granted = 0,
	}

	[Flags]
	public enum ConfigChanges
	{
		Orientation = 0x80,
		ScreenSize = 0x400,
	}

	public enum ScreenOrientation
	{
		Unspecified = -1,
		Portrait = 1,
	}

	public enum LaunchMode
	{
		Multiple = 0,
		SingleTop = 1,
		SingleTask = 2,
		SingleInstance = 3,
	}
}

namespace Android.Content.Res
{
	/// <summary>The app's resources: there are no drawables here. The display metrics are the window's.</summary>
	public class Resources : Java.Lang.Object
	{
		internal static readonly Resources Instance = new Resources();

		public Android.Util.DisplayMetrics DisplayMetrics
		{
			get
			{
				var m = new Android.Util.DisplayMetrics();
				Android.Views.WindowManager.Instance.DefaultDisplay.GetMetrics(m);
				return m;
			}
		}

		/// <summary>Answers the value a manifest attribute names: "@string/package_name" is the package name, anything else is itself.</summary>
		internal string Resolve(string value)
		{
			if (value == null || !value.StartsWith("@string/"))
				return value;
			return value == "@string/package_name" ? Context.AppPackageName : null;
		}

		public int GetIdentifier(string name, string defType, string defPackage) => 0;

		public Android.Graphics.Drawables.Drawable GetDrawableForDensity(int id, int density) => throw new Resources.NotFoundException();

		public class NotFoundException : Java.Lang.RuntimeException
		{
		}
	}

	/// <summary>The app's assets: files under Context.DataDirectory/assets.</summary>
	public class AssetManager : Java.Lang.Object
	{
		internal static readonly AssetManager Instance = new AssetManager();

		public Stream Open(string fileName)
		{
			var path = Path.Combine(Context.DataDirectory, "assets", fileName);
			if (!File.Exists(path))
				throw new Java.IO.FileNotFoundException(fileName);
			return File.OpenRead(path);
		}
	}
}
