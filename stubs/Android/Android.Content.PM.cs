// Stand-in for Mono.Android's Android.Content.PM and Android.Content.Res: the package manager (component
// enabled state kept for real, device features a host may change), resources and assets.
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

		/// <summary>Host setting: the features this device has.</summary>
		public static HashSet<string> SystemFeatures { get; } = new HashSet<string> { FeatureBluetoothLe };

		public bool HasSystemFeature(string name) => SystemFeatures.Contains(name);

		public void SetComponentEnabledSetting(ComponentName componentName, ComponentEnabledState newState, ComponentEnableOption flags)
		{
			lock (states)
				states[componentName.ClassName] = newState;
		}

		public ComponentEnabledState GetComponentEnabledSetting(ComponentName componentName)
		{
			lock (states)
				return states.TryGetValue(componentName.ClassName, out var s) ? s : ComponentEnabledState.Default;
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
	/// <summary>Resource ids by "type/name"; a host may add the drawables it has. The display metrics are the window's.</summary>
	public class Resources : Java.Lang.Object
	{
		internal static readonly Resources Instance = new Resources();

		public static Dictionary<string, int> Identifiers { get; } = new Dictionary<string, int>();

		/// <summary>Host setting: the minimum size in pixels of each drawable id.</summary>
		public static Dictionary<int, Android.Graphics.Drawables.Drawable> Drawables { get; } = new Dictionary<int, Android.Graphics.Drawables.Drawable>();

		public Android.Util.DisplayMetrics DisplayMetrics
		{
			get
			{
				var m = new Android.Util.DisplayMetrics();
				Android.Views.WindowManager.Instance.DefaultDisplay.GetMetrics(m);
				return m;
			}
		}

		/// <summary>Host setting: the app's string resources by name; package_name is the package name unless set here.</summary>
		public static Dictionary<string, string> Strings { get; } = new Dictionary<string, string>();

		/// <summary>Answers the value a manifest attribute names: "@string/NAME" is looked up, anything else is itself.</summary>
		internal string Resolve(string value)
		{
			if (value == null || !value.StartsWith("@string/"))
				return value;
			var name = value.Substring("@string/".Length);
			return Strings.TryGetValue(name, out var s) ? s : name == "package_name" ? Context.AppPackageName : null;
		}

		public int GetIdentifier(string name, string defType, string defPackage)
			=> Identifiers.TryGetValue(defType + "/" + name, out var id) ? id : 0;

		public Android.Graphics.Drawables.Drawable GetDrawableForDensity(int id, int density)
			=> Drawables.TryGetValue(id, out var d) ? d : throw new Resources.NotFoundException();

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
