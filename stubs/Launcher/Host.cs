// Stand-in renderer: the host that plays Android for the app. It keeps the app's data in one folder (Android's
// Context.DataDirectory and Forms' DataDirectory), starts the launcher activity through the Android stand-in
// (SplashActivity → MainActivity.OnCreate: Forms.Init, InitializeDependencies, LoadApplication(new App()); then
// OnResume), prints the screen as numbered text and turns commands into taps, typing, the back and home buttons
// and device events. Activities and app code run on the Forms main thread. The device's browser (Browser) shows
// the http(s) pages the app opens.
using System;
using System.Collections.Generic;
using Application = Android.App.Application;
using Stopwatch = System.Diagnostics.Stopwatch;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Android.App;
using Android.Bluetooth.LE;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;
using ElteVan.GUI.Views;
using Xamarin.Forms;
using XLabs.Forms.Controls;
using ZXing.Net.Mobile.Forms;

namespace ElteVan.Stubs.Launcher
{
	public class Host
	{
		public const string Prompt = ">";

		public const string Help = "commands: tap N | type N TEXT | web N FIELD=VALUE ... | back | home | screen | wait TEXT | push JSON | link URL"
			+ " | location LAT LON | beacon UUID MAJOR MINOR RSSI | scan TEXT | notifications | tapnotification ID | quit";

		readonly List<object> _items = new List<object>();
		AlertArguments _alert;
		ActionSheetArguments _sheet;

		public Host(string dataDirectory = null)
		{
			DataDirectory = dataDirectory ?? Context.DataDirectory;
		}

		public string DataDirectory { get; }

		/// <summary>The device's home screen: starting it puts the app in the background.</summary>
		public class HomeScreen : Activity
		{
		}

		/// <summary>Starts the app as the device's launcher does and returns the first screen.</summary>
		public string Start()
		{
			Context.DataDirectory = DataDirectory;
			Xamarin.Forms.Forms.DataDirectory = Path.Combine(DataDirectory, "forms");
			Xamarin.Forms.Forms.AlertShown += (page, alert) => _alert = alert;
			Xamarin.Forms.Forms.ActionSheetShown += (page, sheet) => _sheet = sheet;
			Xamarin.Forms.Forms.Invoke(() => Activity.Launch(typeof(SplashScreen.SplashActivity)));
			return Screen();
		}

		/// <summary>Runs the command and returns the screen, then the URIs the app has opened since the last command.</summary>
		public string Execute(string line) => Command(line) + Opened();

		string Command(string line)
		{
			var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
				return Screen();
			string rest(int from) => string.Join(" ", words.Skip(from));
			switch (words[0])
			{
				case "tap": OnMain(() => Tap(Item(words[1]))); break;
				case "type": OnMain(() => Type(Item(words[1]), rest(2))); break;
				case "web": Web(words); break;
				case "back": OnMain(() => Activity.Current?.OnBackPressed()); break;
				case "home": OnMain(() => Application.Context.StartActivity(new Intent(Application.Context, typeof(HomeScreen)))); break;
				case "screen": break;
				case "wait": return WaitFor(rest(1));
				case "push":
					OnMain(() => Application.Context.StartService(new Intent("com.google.android.c2dm.intent.RECEIVE").PutExtra("from", "launcher").PutExtra(Domain.Constants.PushAction, rest(1))));
					break;
				case "link": OnMain(() => Application.Context.StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse(words[1])))); break;
				case "location": OnMain(() => Android.Locations.LocationManager.ReportFix(double.Parse(words[1]), double.Parse(words[2]))); break;
				case "beacon":
					OnMain(() => BluetoothLeScanner.ReportScanResult("00:00:00:00:00:01", int.Parse(words[4]), IBeaconRecord(Guid.Parse(words[1]), ushort.Parse(words[2]), ushort.Parse(words[3]))));
					break;
				case "scan": OnMain(() => Scan(rest(1))); break;
				case "notifications": return Notifications();
				case "tapnotification": OnMain(() => Posted(int.Parse(words[1])).ContentIntent.Send()); break;
				default: return Help;
			}
			return Screen();
		}

		/// <summary>The screen once the app has settled (no work queued and nothing changing).</summary>
		public string Screen()
		{
			string last = null;
			for (int same = 0, tries = 0; same < 4 && tries < 100; tries++, Thread.Sleep(100))
			{
				Xamarin.Forms.Forms.WaitIdle();
				OnMain(OpenPages);
				var now = Xamarin.Forms.Forms.Invoke(Render);
				same = now == last ? same + 1 : 0;
				last = now;
			}
			return last;
		}

		string WaitFor(string text)
		{
			var clock = Stopwatch.StartNew();
			string screen;
			while (!(screen = Screen()).Contains(text, StringComparison.OrdinalIgnoreCase))
				if (clock.Elapsed.TotalSeconds > 20)
					return screen + "timed out waiting for: " + text;
			return screen;
		}

		static void OnMain(Action action) => Xamarin.Forms.Forms.Invoke(action);

		object Item(string number) => _items[int.Parse(number) - 1];

		#region Showing the screen

		string Render()
		{
			_items.Clear();
			var text = new StringBuilder();
			if (_alert != null)
			{
				text.AppendLine("alert: " + _alert.Title + " | " + _alert.Message);
				if (_alert.Cancel != null)
					Add(text, (Action)(() => Answer(false)), "button: " + _alert.Cancel);
				if (_alert.Accept != null)
					Add(text, (Action)(() => Answer(true)), "button: " + _alert.Accept);
				return text.ToString();
			}
			if (_sheet != null)
			{
				text.AppendLine("choose: " + _sheet.Title);
				foreach (var choice in new[] { _sheet.Cancel, _sheet.Destruction }.Concat(_sheet.Buttons).Where(c => c != null))
					Add(text, (Action)(() => { var sheet = _sheet; _sheet = null; sheet.SetResult(choice); }), "button: " + choice);
				return text.ToString();
			}
			if (Activity.Current is Browser browser)
			{
				text.AppendLine("== Browser: " + browser.Page.Uri);
				Walk(browser.Page, text);
				return text.ToString();
			}
			if (!(Activity.Current is Droid.MainActivity))
				return "(" + (Activity.Current?.GetType().Name ?? "no activity") + ": the app is not on screen; " + NotificationManager.Posted.Count + " notification(s))\n";
			var main = Xamarin.Forms.Application.Current?.MainPage;
			var top = (main as NavigationManagerPage)?.AllPages.LastOrDefault() ?? main;
			text.AppendLine("== " + top?.GetType().Name + ((top as Page)?.Title is string title && title.Length > 0 ? ": " + title : ""));
			if (main != null)
				Walk(main, text);
			return text.ToString();
		}

		void Answer(bool accept)
		{
			var alert = _alert;
			_alert = null;
			alert.SetResult(accept);
		}

		void Add(StringBuilder text, object item, string line)
		{
			_items.Add(item);
			text.AppendLine("[" + _items.Count + "] " + line);
		}

		void Walk(Element element, StringBuilder text)
		{
			if (element is VisualElement visual && !Shown(visual))
				return;
			switch (element)
			{
				case Button button:
					Add(text, button, "button: " + button.Text + Disabled(button));
					return;
				case Entry _:
				case Editor _:
				case SearchBar _:
					var input = (InputView)element;
					Add(text, input, "entry: " + (element is Entry e && e.IsPassword ? new string('*', input.Text?.Length ?? 0) : input.Text)
						+ " (" + (element as Entry)?.Placeholder + (element as SearchBar)?.Placeholder + ")");
					return;
				case Switch toggle:
					Add(text, toggle, "switch: " + (toggle.IsToggled ? "on" : "off"));
					return;
				case DatePicker date:
					Add(text, date, "date: " + date.Date.ToString("yyyy-MM-dd"));
					return;
				case Picker picker:
					Add(text, picker, "choice: " + (picker.SelectedIndex >= 0 ? picker.Items[picker.SelectedIndex] : "") + " (" + string.Join(", ", picker.Items) + ")");
					return;
				case ListView list:
					Rows(list, text);
					return;
				case HybridWebView web:
					Add(text, web, "web: " + web.Uri + (web.Html != null && web.Html.Contains("<form", StringComparison.OrdinalIgnoreCase) ? " (form)" : ""));
					foreach (var line in web.Text)
						text.AppendLine("    " + line);
					foreach (var link in web.Links)
						Add(text, (Action)(() => web.Click(link)), "link: " + link);
					return;
				case ZXingScannerView scanner:
					Add(text, scanner, "scanner" + (scanner.IsScanning ? " (scanning)" : ""));
					return;
				case View view when Tappable(view) != null:
					Add(text, view, "button: " + Texts(view) + Disabled(view));
					return;
				case Label label when !string.IsNullOrWhiteSpace(label.Text ?? label.FormattedText?.ToString()):
					Add(text, label, "label: " + (label.Text ?? label.FormattedText.ToString()));
					return;
			}
			foreach (var child in ((IElementController)element).LogicalChildren.ToList())
				Walk(child, text);
		}

		void Rows(ListView list, StringBuilder text)
		{
			var items = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
			if (!list.IsGroupingEnabled)
			{
				for (var i = 0; i < items.Count; i++)
					AddRow(text, new Row(list, -1, i, items[i]));
				return;
			}
			for (var g = 0; g < items.Count; g++)
			{
				var group = items.GetGroup(g);
				text.AppendLine("-- " + CellText(group.HeaderContent));
				for (var i = 0; i < group.Count; i++)
					AddRow(text, new Row(list, g, i, group[i]));
			}
		}

		/// <summary>The row, then each switch in its view (laid out to the list's width, as a list lays out the rows it shows).</summary>
		void AddRow(StringBuilder text, Row row)
		{
			var cell = row.Cell as ViewCell;
			if (cell?.View != null)
				Xamarin.Forms.Forms.ShowCell(cell, new Rectangle(0, 0, row.List.Width, cell.Height > 0 ? cell.Height : row.List.RowHeight > 0 ? row.List.RowHeight : 40));
			Add(text, row, "row: " + CellText(row.Cell));
			foreach (var toggle in (cell?.View?.Descendants() ?? Enumerable.Empty<Element>()).OfType<Switch>().Where(Visible))
				Add(text, toggle, "switch: " + (toggle.IsToggled ? "on" : "off"));
		}

		class Row
		{
			public Row(ListView list, int group, int index, Cell cell) { List = list; Group = group; Index = index; Cell = cell; }

			public readonly ListView List;
			public readonly int Group, Index;
			public readonly Cell Cell;
		}

		static string CellText(Cell cell)
		{
			switch (cell)
			{
				case TextCell textCell: return (textCell.Text + " " + textCell.Detail).Trim();
				case SwitchCell switchCell: return switchCell.Text + ": " + (switchCell.On ? "on" : "off");
				case ViewCell viewCell: return viewCell.View == null ? "" : Texts(viewCell.View);
				default: return cell?.GetType().Name ?? "";
			}
		}

		/// <summary>The visible texts in the element, joined.</summary>
		static string Texts(Element element)
		{
			var texts = new[] { element }.Concat(element.Descendants())
				.Where(e => e.Parent == null || e == element || Visible(e))
				.Select(e => e is Label l ? l.Text ?? l.FormattedText?.ToString() : e is Button b ? b.Text : e is Image i ? (i.Source as FileImageSource)?.File : null)
				.Where(t => !string.IsNullOrWhiteSpace(t));
			return string.Join(" | ", texts);
		}

		static bool Visible(Element element)
		{
			for (var e = element; e != null; e = e.Parent)
				if (e is VisualElement v && !Shown(v))
					return false;
			return true;
		}

		/// <summary>Shown to the eye: visible and not fully transparent.</summary>
		static bool Shown(VisualElement view) => view.IsVisible && view.Opacity > 0;

		/// <summary>The app's buttons say so through their own Enabled.</summary>
		static string Disabled(VisualElement view) => view.IsEnabled && (view as BadgedStateButton)?.Enabled != false ? "" : " (disabled)";

		/// <summary>What the app asked the device to open since the last call: Device.OpenUri and ACTION_VIEW intents for other apps.</summary>
		string Opened()
		{
			lock (_opened)
			{
				lock (Activity.ForOtherApps)
				{
					_opened.AddRange(Activity.ForOtherApps.Where(i => i.Action == Intent.ActionView).Select(i => i.Data?.ToString()));
					Activity.ForOtherApps.Clear();
				}
				var text = string.Concat(_opened.Select(u => "opened: " + u + "\n"));
				_opened.Clear();
				return text;
			}
		}

		#endregion

		#region Acting on the screen

		/// <summary>The view's own touch handling: the app's buttons (TouchStateChanged) or a tap gesture.</summary>
		static Action Tappable(View view)
		{
			var touch = view.GetType().GetMethod("TouchStateChanged");
			if (touch != null)
			{
				var state = touch.GetParameters()[0].ParameterType;
				return () =>
				{
					touch.Invoke(view, new[] { Enum.Parse(state, "Began"), true });
					touch.Invoke(view, new[] { Enum.Parse(state, "Ended"), true });
				};
			}
			var tap = view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
			return tap == null ? null : (Action)(() => tap.SendTapped(view));
		}

		static void Tap(object item)
		{
			switch (item)
			{
				case Action answer: answer(); return;
				case Button button: button.SendClicked(); return;
				case Switch toggle: toggle.IsToggled = !toggle.IsToggled; return;
				case SearchBar search: ((ISearchBarController)search).OnSearchButtonPressed(); return;
				case Entry entry: entry.SendCompleted(); return;
				case Row row when row.Group < 0: row.List.NotifyRowTapped(row.Index, row.Cell); return;
				case Row row: row.List.NotifyRowTapped(row.Group, row.Index, row.Cell); return;
			}
			for (var element = item as Element; element != null; element = element.Parent)
				if (element is View view && Tappable(view) is Action tap)
				{
					tap();
					return;
				}
			throw new InvalidOperationException("nothing to tap there");
		}

		/// <summary>Types into an entry, sets a date (yyyy-MM-dd) or picks the choice of that text.</summary>
		static void Type(object item, string value)
		{
			switch (item)
			{
				case DatePicker date:
					date.Date = DateTime.ParseExact(value, "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
					return;
				case Picker picker:
					picker.SelectedIndex = picker.Items.IndexOf(value) is var i && i >= 0 ? i : throw new InvalidOperationException("no choice " + value);
					return;
			}
			((InputView)item).Text = value;
		}

		void Web(string[] words)
		{
			var web = (HybridWebView)Item(words[1]);
			// A word without "=" goes on with the value before it (a value with spaces).
			var fields = new Dictionary<string, string>();
			string field = null;
			foreach (var pair in words.Skip(2).Select(w => w.Split('=', 2)))
				if (field != null && pair.Length == 1)
					fields[field] += " " + pair[0];
				else
					fields[field = pair[0]] = pair.Length > 1 ? pair[1] : "";
			if (!web.SubmitForm(fields).Wait(TimeSpan.FromSeconds(20)))
				throw new TimeoutException("the form got no reply");
		}

		void Scan(string code)
		{
			var scanner = _items.OfType<ZXingScannerView>().FirstOrDefault() ?? throw new InvalidOperationException("no scanner on screen");
			var formats = scanner.Options?.PossibleFormats;
			var format = formats == null || formats.Count == 0 || formats.Contains(ZXing.BarcodeFormat.QR_CODE) ? ZXing.BarcodeFormat.QR_CODE : formats[0];
			if (!scanner.RaiseScanResult(new ZXing.Result(code, null, null, format)))
				throw new InvalidOperationException("the scanner is not scanning");
		}

		/// <summary>The advertisement an iBeacon sends (flags, then Apple's manufacturer data 0215, UUID, major, minor, power), as the radio hands it on.</summary>
		static byte[] IBeaconRecord(Guid uuid, ushort major, ushort minor)
		{
			var id = uuid.ToByteArray();
			Array.Reverse(id, 0, 4); Array.Reverse(id, 4, 2); Array.Reverse(id, 6, 2);
			return new byte[] { 0x02, 0x01, 0x06, 0x1A, 0xFF, 0x4C, 0x00, 0x02, 0x15 }.Concat(id)
				.Concat(new[] { (byte)(major >> 8), (byte)major, (byte)(minor >> 8), (byte)minor, (byte)0xC5 }).ToArray();
		}

		static string Notifications()
		{
			lock (NotificationManager.Posted)
				return string.Join("", NotificationManager.Posted.Select(p => "[" + p.Key + "] " + p.Value.ContentTitle + " | " + p.Value.ContentText + "\n"))
					+ NotificationManager.Posted.Count + " notification(s)";
		}

		static Notification Posted(int id)
		{
			lock (NotificationManager.Posted)
				return NotificationManager.Posted.First(p => p.Key == id).Value;
		}

		#endregion

		#region The device's browser

		/// <summary>The device's browser: it takes ACTION_VIEW intents for http(s) pages and shows the page as a web
		/// view. An address that a page redirects to under an authenticator's redirect URL goes to that authenticator,
		/// one of another scheme (the app's own) goes out as an ACTION_VIEW intent; either way the browser closes.</summary>
		[IntentFilter(new[] { Intent.ActionView }, Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable }, DataScheme = "http")]
		[IntentFilter(new[] { Intent.ActionView }, Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable }, DataScheme = "https")]
		public class Browser : Activity
		{
			public readonly HybridWebView Page = new HybridWebView();

			protected override void OnCreate(Bundle savedInstanceState)
			{
				Page.ShouldOverrideUrlLoading = Leave;
				Page.Uri = new Uri(Intent.Data.ToString());
			}

			bool Leave(Uri to)
			{
				var authenticator = Xamarin.Auth.WebAuthenticator.Waiting(to);
				if (authenticator == null && (to.Scheme == Uri.UriSchemeHttp || to.Scheme == Uri.UriSchemeHttps))
					return false;
				OnMain(() =>
				{
					Finish();
					if (authenticator != null)
						authenticator.OnPageLoading(to);
					else
						StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse(to.AbsoluteUri)));
				});
				return true;
			}
		}

		readonly List<string> _opened = new List<string>();

		/// <summary>The pages the app has opened since (Device.OpenUri) are noted, and http(s) ones go to the browser, as on Android.</summary>
		void OpenPages()
		{
			List<Uri> pages;
			lock (Xamarin.Forms.Forms.OpenedUris)
			{
				pages = Xamarin.Forms.Forms.OpenedUris.ToList();
				Xamarin.Forms.Forms.OpenedUris.Clear();
			}
			lock (_opened)
				_opened.AddRange(pages.Select(p => p.OriginalString));
			foreach (var page in pages.Where(p => p.Scheme == Uri.UriSchemeHttp || p.Scheme == Uri.UriSchemeHttps))
				Application.Context.StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse(page.AbsoluteUri)));
		}

		#endregion
	}
}
