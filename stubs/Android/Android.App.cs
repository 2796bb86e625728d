// Stand-in for Mono.Android's Android.App: activities, services, the application, pending intents and notifications.
// Activities keep a back stack: StartActivity creates the target class (or hands it an OnNewIntent, per its launch
// mode) and runs its lifecycle. Services named by an intent are created and run. NotificationManager keeps what is posted.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
	public class Activity : ContextWrapper
	{
		static readonly List<Activity> stack = new List<Activity>();
		static readonly Queue<System.Action> pending = new Queue<System.Action>();
		static bool running;
		bool resumed;

		/// <summary>The activity on top of the back stack, or null.</summary>
		public static Activity Current { get { lock (stack) return stack.LastOrDefault(); } }

		public Intent Intent { get; set; }
		public Application Application => Application.Instance;
		public Window Window { get; } = new Window();
		public bool IsFinishing { get; private set; }

		protected virtual void OnCreate(Bundle savedInstanceState) { }
		protected virtual void OnStart() { }
		protected virtual void OnResume() { }
		protected virtual void OnPause() { }
		protected virtual void OnStop() { }
		protected virtual void OnDestroy() { }
		protected virtual void OnNewIntent(Intent intent) { }
		protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }
		public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults) { }
		public virtual void OnBackPressed() => Finish();

		public ISharedPreferences GetPreferences(FileCreationMode mode) => GetSharedPreferences(GetType().Name, mode);

		public void RunOnUiThread(System.Action action)
		{
			if (Xamarin.Forms.Device.PlatformServices == null || !Xamarin.Forms.Device.IsInvokeRequired)
				action();
			else
				Xamarin.Forms.Device.BeginInvokeOnMainThread(action);
		}

		public void Finish()
		{
			Run(() =>
			{
				if (IsFinishing)
					return;
				bool wasTop = Current == this;
				Destroy();
				if (wasTop)
					Current?.Resume();
			});
		}

		void Pause()
		{
			if (!resumed)
				return;
			resumed = false;
			OnPause();
		}

		void Resume()
		{
			if (resumed)
				return;
			resumed = true;
			OnResume();
		}

		/// <summary>Host entry: starts an activity class as the launcher would.</summary>
		public static void Launch(Type activityType, Intent intent = null)
		{
			intent = intent ?? new Intent();
			intent.Component = new ComponentName(Application.Context, activityType);
			Start(Application.Context, intent);
		}

		/// <summary>Host entry: hands the permission answers to the activity, as the system dialog would.</summary>
		public void DeliverPermissionsResult(int requestCode, string[] permissions)
			=> OnRequestPermissionsResult(requestCode, permissions, permissions.Select(p => CheckSelfPermission(p)).ToArray());

		/// <summary>The intents started that no activity of the app takes (another app's, such as a browser's), in order.</summary>
		public static List<Intent> ForOtherApps { get; } = new List<Intent>();

		internal static void Start(Context context, Intent intent)
		{
			var type = Components.Resolve(typeof(Activity), intent).FirstOrDefault();
			if (type != null)
				Run(() => Open(type, intent));
			else
				lock (ForOtherApps)
					ForOtherApps.Add(intent);
		}

		// Lifecycle steps run one after another: a StartActivity made inside OnCreate waits until that OnCreate is done.
		static void Run(System.Action step)
		{
			lock (pending)
			{
				pending.Enqueue(step);
				if (running)
					return;
				running = true;
			}
			while (true)
			{
				System.Action next;
				lock (pending)
				{
					if (pending.Count == 0)
					{
						running = false;
						return;
					}
					next = pending.Dequeue();
				}
				next();
			}
		}

		static void Open(Type type, Intent intent)
		{
			var attr = type.GetCustomAttribute<ActivityAttribute>();
			var top = Current;
			Activity existing;
			lock (stack)
				existing = stack.LastOrDefault(a => a.GetType() == type && !a.IsFinishing);
			bool singleTop = (intent.Flags & ActivityFlags.SingleTop) != 0 || attr?.LaunchMode == LaunchMode.SingleTop;
			if (existing != null && (attr?.LaunchMode == LaunchMode.SingleTask || attr?.LaunchMode == LaunchMode.SingleInstance || (singleTop && existing == top)))
			{
				List<Activity> above;
				lock (stack)
					above = stack.Skip(stack.IndexOf(existing) + 1).ToList();
				foreach (var a in Enumerable.Reverse(above))
					a.Destroy();
				existing.Pause();
				existing.OnNewIntent(intent);
				existing.Resume();
				return;
			}
			var activity = (Activity)Activator.CreateInstance(type);
			activity.Intent = intent;
			top?.Pause();
			lock (stack)
				stack.Add(activity);
			activity.OnCreate(null);
			activity.OnStart();
			activity.Resume();
			if (top != null && (top.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true || (top.Intent?.Flags & ActivityFlags.NoHistory) != 0))
				top.Destroy();
		}

		void Destroy()
		{
			IsFinishing = true;
			Pause();
			OnStop();
			OnDestroy();
			lock (stack)
				stack.Remove(this);
		}
	}

	public class Application : ContextWrapper
	{
		internal static readonly Application Instance = new Application();
		readonly List<IActivityLifecycleCallbacks> lifecycleCallbacks = new List<IActivityLifecycleCallbacks>();

		public static Context Context => Instance;

		public override Context ApplicationContext => this;

		public void RegisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback) => lifecycleCallbacks.Add(callback);

		public interface IActivityLifecycleCallbacks : IJavaObject
		{
			void OnActivityCreated(Activity activity, Bundle savedInstanceState);
			void OnActivityDestroyed(Activity activity);
			void OnActivityPaused(Activity activity);
			void OnActivityResumed(Activity activity);
			void OnActivitySaveInstanceState(Activity activity, Bundle outState);
			void OnActivityStarted(Activity activity);
			void OnActivityStopped(Activity activity);
		}
	}

	public enum StartCommandResult
	{
		NotSticky = 2,
	}

	[Flags]
	public enum StartCommandFlags
	{
		None = 0,
	}

	public abstract class Service : ContextWrapper
	{
		int lastStartId;

		public virtual void OnCreate() { }
		public virtual StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId) => StartCommandResult.NotSticky;
		public virtual IBinder OnBind(Intent intent) => null;
		public virtual void OnDestroy() { }

		public void StopSelf() => OnDestroy();

		/// <summary>Creates the service the intent names (or whose IntentFilter has its action) and hands it the intent.</summary>
		internal static ComponentName Start(Context context, Intent intent)
		{
			var type = Components.Resolve(typeof(Service), intent).FirstOrDefault();
			if (type == null)
				return null;
			var service = (Service)Activator.CreateInstance(type);
			service.OnCreate();
			service.OnStartCommand(intent, StartCommandFlags.None, ++service.lastStartId);
			return new ComponentName(context, type);
		}

		internal static bool Bind(Context context, Intent intent, IServiceConnection conn)
		{
			var type = Components.Resolve(typeof(Service), intent).FirstOrDefault();
			if (type == null)
				return false;
			var service = (Service)Activator.CreateInstance(type);
			service.OnCreate();
			conn.OnServiceConnected(new ComponentName(context, type), service.OnBind(intent));
			return true;
		}
	}

	/// <summary>Handles each start request with OnHandleIntent, then stops (here on the caller's thread).</summary>
	public abstract class IntentService : Service
	{
		protected IntentService()
		{
		}

		protected IntentService(string name)
		{
		}

		public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
		{
			OnHandleIntent(intent);
			StopSelf();
			return StartCommandResult.NotSticky;
		}

		protected abstract void OnHandleIntent(Intent intent);
	}

	[Flags]
	public enum PendingIntentFlags
	{
		UpdateCurrent = 0x08000000,
		CancelCurrent = 0x10000000,
	}

	/// <summary>Holds an intent and what to do with it; Send() does it (start the activity or service).</summary>
	public sealed class PendingIntent : Java.Lang.Object
	{
		enum Kind { Activity, Service }

		readonly Context context;
		readonly Kind kind;
		readonly int requestCode;

		PendingIntent(Context context, Kind kind, int requestCode, Intent intent)
		{
			this.context = context;
			this.kind = kind;
			this.requestCode = requestCode;
			Intent = intent;
		}

		public Intent Intent { get; }

		public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent(context, Kind.Activity, requestCode, intent);
		public static PendingIntent GetService(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent(context, Kind.Service, requestCode, intent);

		public void Send() => Send(null);

		/// <summary>Sends the intent, with the extras of fillIn added (as the system does for a location result).</summary>
		public void Send(Intent fillIn)
		{
			var intent = Intent;
			if (fillIn?.Extras != null)
			{
				intent = new Intent(Intent.Action) { Data = Intent.Data, Component = Intent.Component };
				intent.SetFlags(Intent.Flags);
				if (Intent.Extras != null)
					intent.PutExtras(Intent.Extras);
				intent.PutExtras(fillIn.Extras);
			}
			switch (kind)
			{
				case Kind.Activity: context.StartActivity(intent); break;
				default: context.StartService(intent); break;
			}
		}

		/// <summary>Two pending intents are the same when they do the same thing with the same request code, class and action.</summary>
		public override bool Equals(object obj) => obj is PendingIntent p && p.kind == kind && p.requestCode == requestCode
			&& p.Intent.Component?.ClassName == Intent.Component?.ClassName && p.Intent.Action == Intent.Action;

		public override int GetHashCode() => requestCode ^ (Intent.Component?.ClassName ?? Intent.Action ?? "").GetHashCode();
	}

	[Flags]
	public enum NotificationDefaults
	{
		Sound = 1,
		Vibrate = 2,
		Lights = 4,
		All = -1,
	}

	public class Notification : Java.Lang.Object
	{
		public int Icon { get; set; }
		public string ContentTitle { get; set; }
		public string ContentText { get; set; }
		public string BigText { get; set; }
		public int Defaults { get; set; }
		public PendingIntent ContentIntent { get; set; }
	}

	/// <summary>Keeps the notifications posted and not cancelled; Posted is what the status bar would show.</summary>
	public class NotificationManager : Java.Lang.Object
	{
		internal static readonly NotificationManager Instance = new NotificationManager();

		/// <summary>The notifications showing, by id, in the order posted.</summary>
		public static List<KeyValuePair<int, Notification>> Posted { get; } = new List<KeyValuePair<int, Notification>>();

		public void Notify(int id, Notification notification)
		{
			lock (Posted)
			{
				Posted.RemoveAll(p => p.Key == id);
				Posted.Add(new KeyValuePair<int, Notification>(id, notification));
			}
		}

		public void Cancel(int id)
		{
			lock (Posted)
				Posted.RemoveAll(p => p.Key == id);
		}

		public void CancelAll()
		{
			lock (Posted)
				Posted.Clear();
		}
	}

	public enum Result
	{
		Canceled = 0,
		Ok = -1,
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ActivityAttribute : Attribute
	{
		public string Label { get; set; }
		public string Icon { get; set; }
		public bool MainLauncher { get; set; }
		public ConfigChanges ConfigurationChanges { get; set; }
		public ScreenOrientation ScreenOrientation { get; set; }
		public string Theme { get; set; }
		public LaunchMode LaunchMode { get; set; }
		public bool NoHistory { get; set; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ServiceAttribute : Attribute
	{
		public bool Exported { get; set; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class IntentFilterAttribute : Attribute
	{
		public IntentFilterAttribute(string[] actions) { Actions = actions; }

		public string[] Actions { get; }
		public string[] Categories { get; set; }
		public string DataScheme { get; set; }
		public string DataPath { get; set; }
	}
}
