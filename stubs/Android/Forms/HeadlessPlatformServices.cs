// Part of the Xamarin.Forms.Platform.Android stand-in (headless Xamarin.Forms platform): the services
// Xamarin.Forms asks of its platform, answered without a device: the main thread, timers, Android's named
// font sizes, sizes measured from text, an isolated store in a folder, Application.Properties kept in it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
	sealed class HeadlessPlatformServices : IPlatformServices
	{
		static readonly HttpClient Http = new HttpClient();
		readonly MainThread main;
		readonly HashSet<Timer> timers = new HashSet<Timer>();

		public HeadlessPlatformServices(MainThread main)
		{
			this.main = main;
		}

		public bool IsInvokeRequired => !main.IsCurrent;

		public string RuntimePlatform => Device.Android;

		/// <summary>
		/// Always Light, whatever the system setting, where a device would follow its dark or light
		/// theme.
		/// </summary>
		public OSAppTheme RequestedTheme => OSAppTheme.Light;

		public void BeginInvokeOnMainThread(Action action)
		{
			main.Post(_ => action(), null);
		}

		/// <summary>Animations finish at once, as on a device whose animations are switched off.</summary>
		public Ticker CreateTicker()
		{
			return new InstantTicker();
		}

		public Assembly[] GetAssemblies()
		{
			return AppDomain.CurrentDomain.GetAssemblies();
		}

		public string GetHash(string input)
		{
			return GetMD5Hash(input);
		}

		public string GetMD5Hash(string input)
		{
			using (var md5 = MD5.Create())
				return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
		}

		public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
		{
			switch (size)
			{
				case NamedSize.Micro: return 10;
				case NamedSize.Medium: return 17;
				case NamedSize.Large: return 22;
				case NamedSize.Body: return 16;
				case NamedSize.Caption: return 12;
				case NamedSize.Header: return 96;
				case NamedSize.Title: return 24;
				case NamedSize.Subtitle: return 16;
				default: return 14;
			}
		}

		public Color GetNamedColor(string name)
		{
			// Every name gives Color.Default here; the Android platform looks the name up among
			// Android's colours.
			return Color.Default;
		}

		/// <summary>
		/// The token is ignored, so a download cannot be cancelled.
		/// </summary>
		public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
		{
			return Http.GetStreamAsync(uri);
		}

		public IIsolatedStorageFile GetUserStoreForApplication()
		{
			return new FolderStore(Forms.DataDirectory);
		}

		public void OpenUriAction(Uri uri)
		{
			lock (Forms.OpenedUris)
				Forms.OpenedUris.Add(uri);
		}

		/// <summary>
		/// Does nothing, where Android would finish the activity.
		/// </summary>
		public void QuitApplication()
		{
		}

		/// <summary>Ticks on the main thread after each interval while the callback returns true.</summary>
		public void StartTimer(TimeSpan interval, Func<bool> callback)
		{
			Timer timer = null;
			timer = new Timer(_ => main.Post(__ =>
			{
				if (callback())
					timer.Change(interval, Timeout.InfiniteTimeSpan);
				else
					lock (timers)
						timers.Remove(timer);
			}, null));
			lock (timers)
				timers.Add(timer);
			timer.Change(interval, Timeout.InfiniteTimeSpan);
		}

		/// <summary>No views are drawn: text is measured at about half an em a character and 1.2 em a line,
		/// wrapped to the width given; a view with no text takes the size it asks for.</summary>
		public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
		{
			string text = null;
			bool input = false;
			switch (view)
			{
				case Label label: text = label.FormattedText?.ToString() ?? label.Text ?? ""; break;
				case Button button: text = button.Text ?? ""; input = true; break;
				case Entry entry: text = string.IsNullOrEmpty(entry.Text) ? entry.Placeholder ?? "" : entry.Text; input = true; break;
				case Editor editor: text = editor.Text ?? ""; input = true; break;
				case Picker picker: text = picker.SelectedItem?.ToString() ?? picker.Title ?? ""; input = true; break;
				case DatePicker date: text = date.Date.ToString(date.Format); input = true; break;
				case SearchBar search: text = search.Text ?? search.Placeholder ?? ""; input = true; break;
			}
			if (text == null)
				return new SizeRequest(new Size(Math.Max(0, view.WidthRequest), Math.Max(0, view.HeightRequest)));
			double em = (view as IFontElement)?.FontSize ?? 14;
			if (em <= 0)
				em = 14;
			double width = 0, lines = 0;
			foreach (var line in text.Split('\n'))
			{
				double w = line.Length * em * 0.5;
				lines += double.IsInfinity(widthConstraint) || widthConstraint <= 0 || w <= widthConstraint ? 1 : Math.Ceiling(w / widthConstraint);
				width = Math.Max(width, double.IsInfinity(widthConstraint) || widthConstraint <= 0 ? w : Math.Min(w, widthConstraint));
			}
			var size = new Size(width + (input ? 16 : 0), Math.Max(1, lines) * em * 1.2 + (input ? 16 : 0));
			return new SizeRequest(size, new Size(Math.Min(size.Width, em), size.Height));
		}
	}

	/// <summary>With the system's animations off, Xamarin.Forms runs each animation straight to its end.</summary>
	sealed class InstantTicker : Ticker
	{
		public override bool SystemEnabled => false;

		protected override void EnableTimer()
		{
		}

		protected override void DisableTimer()
		{
		}
	}

	sealed class HeadlessDeviceInfo : DeviceInfo
	{
		/// <summary>
		/// Fixed 1080 by 1920 pixels at factor 3, so pages lay out in 360 by 640 units.
		/// </summary>
		public override Size PixelScreenSize => new Size(1080, 1920);

		public override Size ScaledScreenSize => new Size(360, 640);

		public override double ScalingFactor => 3;
	}

	sealed class SystemResourcesProvider : ISystemResourcesProvider
	{
		public IResourceDictionary GetSystemResources()
		{
			return new ResourceDictionary();
		}
	}

	/// <summary>The isolated store: a folder on this machine.</summary>
	sealed class FolderStore : IIsolatedStorageFile
	{
		readonly string root;

		public FolderStore(string root)
		{
			this.root = root;
			Directory.CreateDirectory(root);
		}

		string Full(string path) => Path.Combine(root, path.TrimStart('/', '\\'));

		public Task CreateDirectoryAsync(string path)
		{
			Directory.CreateDirectory(Full(path));
			return Task.CompletedTask;
		}

		public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));

		public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));

		public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));

		public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);

		public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share)
		{
			return Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
		}
	}

	/// <summary>Keeps Application.Properties in a file of the data folder, each value with its type.</summary>
	sealed class PropertiesDeserializer : IDeserializer
	{
		static string File => Path.Combine(Forms.DataDirectory, "PropertyStore.json");

		public Task<IDictionary<string, object>> DeserializePropertiesAsync()
		{
			IDictionary<string, object> properties = new Dictionary<string, object>();
			if (System.IO.File.Exists(File))
				foreach (var entry in JObject.Parse(System.IO.File.ReadAllText(File)).Properties())
				{
					var name = (string)entry.Value["type"];
					var type = name == null ? null : Type.GetType(name);
					if (name == null || type != null)
						properties[entry.Name] = type == null ? null : entry.Value["value"].ToObject(type);
				}
			return Task.FromResult(properties);
		}

		public Task SerializePropertiesAsync(IDictionary<string, object> properties)
		{
			var store = new JObject();
			foreach (var pair in properties)
				store[pair.Key] = new JObject
				{
					["type"] = pair.Value?.GetType().AssemblyQualifiedName,
					["value"] = pair.Value == null ? JValue.CreateNull() : JToken.FromObject(pair.Value)
				};
			Directory.CreateDirectory(Forms.DataDirectory);
			System.IO.File.WriteAllText(File, store.ToString(Formatting.None));
			return Task.CompletedTask;
		}
	}
}
