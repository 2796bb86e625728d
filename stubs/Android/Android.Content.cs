// Stand-in for Mono.Android's Android.Content: contexts, intents, broadcasts and SharedPreferences.
// Intents carry their extras for real; SendBroadcast delivers to receivers registered at run time and to the
// [BroadcastReceiver] classes whose [IntentFilter] names the action, unless PackageManager has them disabled.
// SharedPreferences are kept as one JSON file per name under Context.DataDirectory/shared_prefs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Newtonsoft.Json;

namespace Android.Content
{
	public abstract class Context : Java.Lang.Object
	{
		public const string ClipboardService = "clipboard";
		public const string ConnectivityService = "connectivity";
		public const string LocationService = "location";
		public const string NotificationService = "notification";
		public const string VibratorService = "vibrator";
		public const string WindowService = "window";

		static string dataDirectory;
		static readonly List<KeyValuePair<BroadcastReceiver, IntentFilter>> receivers = new List<KeyValuePair<BroadcastReceiver, IntentFilter>>();

		/// <summary>Host setting: the folder that holds this device's app data (shared_prefs, external storage).
		/// Defaults to $ELTEVAN_ANDROID_DATA, else eltevan-android under the temp folder.</summary>
		public static string DataDirectory
		{
			get => dataDirectory ?? (dataDirectory = System.Environment.GetEnvironmentVariable("ELTEVAN_ANDROID_DATA")
				?? Path.Combine(Path.GetTempPath(), "eltevan-android"));
			set => dataDirectory = value;
		}

		/// <summary>The package name the app runs under.</summary>
		public static string AppPackageName { get; } = "com.eltevan.droid";

		public virtual Context ApplicationContext => Android.App.Application.Context;
		public virtual string PackageName => AppPackageName;
		public virtual PackageManager PackageManager => PackageManager.Instance;
		public virtual Resources Resources => Resources.Instance;
		public virtual AssetManager Assets => AssetManager.Instance;
		public virtual ContentResolver ContentResolver => ContentResolver.Instance;

		public virtual Java.Lang.Object GetSystemService(string name)
		{
			switch (name)
			{
				case NotificationService: return NotificationManager.Instance;
				case VibratorService: return Vibrator.Instance;
				case LocationService: return Locations.LocationManager.Instance;
				case ConnectivityService: return Net.ConnectivityManager.Instance;
				case WindowService: return Views.WindowManager.Instance;
				case ClipboardService: return ClipboardManager.Instance;
				default: return null;
			}
		}

		public virtual ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode) => SharedPreferences.Open(name);

		/// <summary>The device grants every permission.</summary>
		public virtual Permission CheckSelfPermission(string permission) => Permission.Granted;

		public virtual void StartActivity(Intent intent) => Activity.Start(this, intent);

		public void StartActivity(Type type) => StartActivity(new Intent(this, type));

		public virtual ComponentName StartService(Intent service) => Service.Start(this, service);

		public virtual bool BindService(Intent service, IServiceConnection conn, Bind flags) => Service.Bind(this, service, conn);

		/// <summary>
		/// In this stub unbinding does nothing and the connection is never told anything, whereas
		/// Android releases the binding and may stop a service that was only bound.
		/// </summary>
		public virtual void UnbindService(IServiceConnection conn)
		{
		}

		/// <summary>
		/// Always null here; Android returns the latest sticky broadcast that matches the filter,
		/// if there is one. This stub keeps the receiver until the process ends.
		/// </summary>
		public virtual Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
		{
			lock (receivers)
				receivers.Add(new KeyValuePair<BroadcastReceiver, IntentFilter>(receiver, filter));
			return null;
		}

		/// <summary>Delivers the intent at once to every matching registered receiver and enabled manifest receiver.</summary>
		public virtual void SendBroadcast(Intent intent)
		{
			// Android queues a broadcast and later calls OnReceive on the main thread, but this
			// stub calls each receiver synchronously on the caller's thread before SendBroadcast
			// returns.
			List<BroadcastReceiver> targets;
			lock (receivers)
				targets = receivers.Where(r => r.Value.Matches(intent.Action)).Select(r => r.Key).ToList();
			foreach (var type in Components.Resolve(typeof(BroadcastReceiver), intent))
				if (PackageManager.Instance.IsEnabled(type))
					targets.Add((BroadcastReceiver)Activator.CreateInstance(type));
			foreach (var receiver in targets)
				receiver.OnReceive(ApplicationContext ?? this, intent);
		}
	}

	/// <summary>
	/// Empty in this stub, so it has no base context to forward to, unlike Android's
	/// ContextWrapper, which delegates every call to the context it wraps.
	/// </summary>
	public class ContextWrapper : Context
	{
	}

	/// <summary>The manifest, read from the attributes of the loaded classes.</summary>
	internal static class Components
	{
		/// <summary>The component classes (subclasses of baseType) an intent goes to: its explicit class, else those whose IntentFilter names its action.</summary>
		public static IEnumerable<Type> Resolve(Type baseType, Intent intent)
		{
			if (intent.Component != null)
				return baseType.IsAssignableFrom(intent.Component.Type) ? new[] { intent.Component.Type } : new Type[0];
			if (intent.Action == null)
				return new Type[0];
			return AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).SelectMany(Types)
				.Where(t => baseType.IsAssignableFrom(t) && !t.IsAbstract
					&& t.GetCustomAttributes<IntentFilterAttribute>().Any(f => f.Actions.Contains(intent.Action) && MatchesData(f, intent.Data)))
				.ToList();
		}

		/// <summary>A filter without data takes only intents without data; one with a scheme (and path) takes data with that scheme (and path).</summary>
		static bool MatchesData(IntentFilterAttribute filter, Android.Net.Uri data)
		{
			if (filter.DataScheme == null || data == null)
				return filter.DataScheme == null && data == null;
			return data.Scheme == Resources.Instance.Resolve(filter.DataScheme) && (filter.DataPath == null || data.Path == filter.DataPath);
		}

		static IEnumerable<Type> Types(Assembly assembly)
		{
			try { return assembly.GetTypes(); }
			catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class BroadcastReceiverAttribute : Attribute
	{
		public bool Enabled { get; set; } = true;
		public bool Exported { get; set; }
		public string Permission { get; set; }
	}

	public abstract class BroadcastReceiver : Java.Lang.Object
	{
		public abstract void OnReceive(Context context, Intent intent);
	}

	public class IntentFilter : Java.Lang.Object
	{
		readonly List<string> actions = new List<string>();

		public IntentFilter()
		{
		}

		public IntentFilter(string action)
		{
			AddAction(action);
		}

		public void AddAction(string action) => actions.Add(action);

		/// <summary>
		/// Compares only the action; Android's IntentFilter also checks the intent's categories and
		/// its data against the filter.
		/// </summary>
		internal bool Matches(string action) => action != null && actions.Contains(action);
	}

	public class ComponentName : Java.Lang.Object
	{
		public ComponentName(Context context, Java.Lang.Class cls) : this(context, cls.ManagedType)
		{
		}

		public ComponentName(Context context, Type type)
		{
			PackageName = context?.PackageName ?? Context.AppPackageName;
			Type = type;
		}

		internal Type Type { get; }
		public string PackageName { get; }
		public string ClassName => Type.FullName;
	}

	public class Intent : Java.Lang.Object, IParcelable
	{
		public const string ActionView = "android.intent.action.VIEW";
		public const string ActionSend = "android.intent.action.SEND";
		public const string ActionChooser = "android.intent.action.CHOOSER";
		public const string ActionBootCompleted = "android.intent.action.BOOT_COMPLETED";
		public const string ActionPowerDisconnected = "android.intent.action.ACTION_POWER_DISCONNECTED";
		public const string CategoryDefault = "android.intent.category.DEFAULT";
		public const string CategoryBrowsable = "android.intent.category.BROWSABLE";
		public const string ExtraSubject = "android.intent.extra.SUBJECT";
		public const string ExtraText = "android.intent.extra.TEXT";
		public const string ExtraIntent = "android.intent.extra.INTENT";
		public const string ExtraTitle = "android.intent.extra.TITLE";

		Bundle extras;

		public Intent()
		{
		}

		public Intent(string action)
		{
			Action = action;
		}

		public Intent(string action, Android.Net.Uri uri) : this(action)
		{
			Data = uri;
		}

		public Intent(Context packageContext, Type type)
		{
			Component = new ComponentName(packageContext, type);
		}

		public string Action { get; set; }
		public Android.Net.Uri Data { get; set; }
		public ActivityFlags Flags { get; private set; }
		public ComponentName Component { get; set; }

		/// <summary>The extras, or null when none were put (as on Android).</summary>
		public Bundle Extras => extras;

		public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
		public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }
		public Intent SetAction(string action) { Action = action; return this; }
		/// <summary>
		/// This stub ignores the type argument and keeps Data. On Android, SetType records the MIME
		/// type and clears any data set before.
		/// </summary>
		public Intent SetType(string type) => this;
		public Intent SetData(Android.Net.Uri data) { Data = data; return this; }

		Bundle EnsureExtras() => extras ?? (extras = new Bundle());

		public Intent PutExtra(string name, string value) { EnsureExtras().PutString(name, value); return this; }
		public Intent PutExtra(string name, int value) { EnsureExtras().PutInt(name, value); return this; }
		public Intent PutExtra(string name, bool value) { EnsureExtras().PutBoolean(name, value); return this; }
		public Intent PutExtra(string name, IParcelable value) { EnsureExtras().PutParcelable(name, value); return this; }
		public Intent PutExtras(Bundle bundle) { EnsureExtras().PutAll(bundle); return this; }

		public string GetStringExtra(string name) => extras?.GetString(name);
		public Java.Lang.Object GetParcelableExtra(string name) => extras?.GetParcelable(name) as Java.Lang.Object;

		public static Intent CreateChooser(Intent target, string title)
			=> new Intent(ActionChooser).PutExtra(ExtraIntent, target).PutExtra(ExtraTitle, title);

		public override string ToString() => $"Intent {{ act={Action} dat={Data} cmp={Component?.ClassName} }}";
	}

	[Flags]
	public enum ActivityFlags
	{
		NoHistory = 0x40000000,
		SingleTop = 0x20000000,
		NewTask = 0x10000000,
		ClearTop = 0x04000000,
	}

	public enum FileCreationMode
	{
		Private = 0,
	}

	[Flags]
	public enum Bind
	{
		AutoCreate = 1,
	}

	public interface IServiceConnection : IJavaObject
	{
		void OnServiceConnected(ComponentName name, IBinder service);
		void OnServiceDisconnected(ComponentName name);
	}

	public interface ISharedPreferences : IJavaObject, IDisposable
	{
		ISharedPreferencesEditor Edit();
		bool Contains(string key);
		string GetString(string key, string defValue);
		int GetInt(string key, int defValue);
		float GetFloat(string key, float defValue);
		bool GetBoolean(string key, bool defValue);
	}

	public interface ISharedPreferencesEditor : IJavaObject, IDisposable
	{
		ISharedPreferencesEditor Remove(string key);
		ISharedPreferencesEditor PutString(string key, string value);
		ISharedPreferencesEditor PutInt(string key, int value);
		ISharedPreferencesEditor PutFloat(string key, float value);
		ISharedPreferencesEditor PutBoolean(string key, bool value);
		ISharedPreferencesEditor Clear();
		bool Commit();
	}

	/// <summary>One preferences file, kept in memory and written through to DataDirectory/shared_prefs/NAME.json on Commit.</summary>
	sealed class SharedPreferences : Java.Lang.Object, ISharedPreferences
	{
		static readonly Dictionary<string, SharedPreferences> open = new Dictionary<string, SharedPreferences>();
		readonly string path;
		readonly Dictionary<string, object> values;

		SharedPreferences(string path)
		{
			this.path = path;
			values = File.Exists(path) ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(path)) : new Dictionary<string, object>();
		}

		public static SharedPreferences Open(string name)
		{
			var path = Path.Combine(Context.DataDirectory, "shared_prefs", name + ".json");
			lock (open)
			{
				if (!open.TryGetValue(path, out var prefs))
					open[path] = prefs = new SharedPreferences(path);
				return prefs;
			}
		}

		object Get(string key)
		{
			lock (values)
				return values.TryGetValue(key, out var v) ? v : null;
		}

		public bool Contains(string key) { lock (values) return values.ContainsKey(key); }
		public string GetString(string key, string defValue) => Get(key) is object v ? (string)v : defValue;
		/// <summary>
		/// GetInt and GetFloat convert whatever numeric value is stored. Android throws a
		/// ClassCastException when the key holds a value of another type.
		/// </summary>
		public int GetInt(string key, int defValue) => Get(key) is object v ? Convert.ToInt32(v) : defValue;
		public float GetFloat(string key, float defValue) => Get(key) is object v ? Convert.ToSingle(v) : defValue;
		public bool GetBoolean(string key, bool defValue) => Get(key) is object v ? (bool)v : defValue;
		public ISharedPreferencesEditor Edit() => new Editor(this);

		sealed class Editor : Java.Lang.Object, ISharedPreferencesEditor
		{
			readonly SharedPreferences prefs;
			readonly Dictionary<string, object> changes = new Dictionary<string, object>();
			bool clear;

			public Editor(SharedPreferences prefs) { this.prefs = prefs; }

			ISharedPreferencesEditor Put(string key, object value) { changes[key] = value; return this; }
			public ISharedPreferencesEditor Remove(string key) => Put(key, null);
			public ISharedPreferencesEditor PutString(string key, string value) => Put(key, value);
			public ISharedPreferencesEditor PutInt(string key, int value) => Put(key, value);
			public ISharedPreferencesEditor PutFloat(string key, float value) => Put(key, value);
			public ISharedPreferencesEditor PutBoolean(string key, bool value) => Put(key, value);
			public ISharedPreferencesEditor Clear() { clear = true; return this; }

			public bool Commit()
			{
				lock (prefs.values)
				{
					if (clear)
						prefs.values.Clear();
					foreach (var c in changes)
						if (c.Value == null)
							prefs.values.Remove(c.Key);
						else
							prefs.values[c.Key] = c.Value;
					Directory.CreateDirectory(Path.GetDirectoryName(prefs.path));
					File.WriteAllText(prefs.path, JsonConvert.SerializeObject(prefs.values, Formatting.Indented));
				}
				// Gives true or throws on an I/O error. Android's Commit returns false when the
				// write fails.
				return true;
			}
		}
	}

	/// <summary>The clipboard; PrimaryClip keeps the last clip set.</summary>
	public class ClipboardManager : Java.Lang.Object
	{
		internal static readonly ClipboardManager Instance = new ClipboardManager();

		public ClipData PrimaryClip { get; set; }
	}

	public class ClipData : Java.Lang.Object
	{
		/// <summary>
		/// All three arguments are dropped here, while Android's ClipData keeps the label, MIME
		/// types and items for reading back. Item likewise discards its text.
		/// </summary>
		public ClipData(string label, string[] mimeTypes, Item item)
		{
		}

		public class Item : Java.Lang.Object
		{
			public Item(string text) { }
		}
	}

	public class ContentResolver : Java.Lang.Object
	{
		internal static readonly ContentResolver Instance = new ContentResolver();
	}
}
