// Part of the Xamarin.Forms.Platform.Android stand-in (headless Xamarin.Forms platform): Forms.Init gives
// Xamarin.Forms its platform without a device, so pages, bindings, navigation and MessagingCenter run here.
using System;
using System.Collections.Generic;
using System.IO;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
	public static partial class Forms
	{
		static readonly object gate = new object();
		static MainThread main;

		/// <summary>The app's data folder (isolated store, Application.Properties). The host may set it before
		/// Init; by default it is a new folder under the temp folder for this process.</summary>
		public static string DataDirectory { get; set; } = Path.Combine(Path.GetTempPath(), "eltevan-" + Guid.NewGuid().ToString("N"));

		/// <summary>The URIs the app asked the device to open (Device.OpenUri), in order.</summary>
		public static List<Uri> OpenedUris { get; } = new List<Uri>();

		/// <summary>Sets up the platform once; later calls change nothing.</summary>
		public static void Init()
		{
			lock (gate)
			{
				if (main != null)
					return;
				var thread = new MainThread();
				Device.PlatformServices = new HeadlessPlatformServices(thread);
				Device.Info = new HeadlessDeviceInfo();
				Device.SetIdiom(TargetIdiom.Phone);
				Device.SetFlowDirection(FlowDirection.LeftToRight);
				DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
				DependencyService.Register<IDeserializer, PropertiesDeserializer>();
				MessagingCenter.Subscribe<Page, AlertArguments>(gate, Page.AlertSignalName, (page, alert) => AlertShown?.Invoke(page, alert));
				MessagingCenter.Subscribe<Page, ActionSheetArguments>(gate, Page.ActionSheetSignalName, (page, sheet) => ActionSheetShown?.Invoke(page, sheet));
				main = thread;
			}
		}

		/// <summary>Runs the action on the main thread (at once if already on it) and waits for it.</summary>
		public static void Invoke(Action action)
		{
			Init();
			main.Invoke(action);
		}

		public static T Invoke<T>(Func<T> func)
		{
			T result = default(T);
			Invoke(() => { result = func(); });
			return result;
		}

		/// <summary>Waits until the main thread has nothing queued or running (work that is waiting on the
		/// network or a timer is not counted) and returns whether it got there in time. Throws the first
		/// exception that work on the main thread left unhandled.</summary>
		public static bool WaitIdle(TimeSpan? timeout = null)
		{
			Init();
			return main.WaitIdle(timeout ?? TimeSpan.FromSeconds(30));
		}

		/// <summary>An alert the app shows (Page.DisplayAlert): the host answers it with SetResult.</summary>
		public static event Action<Page, AlertArguments> AlertShown;

		/// <summary>An action sheet the app shows (Page.DisplayActionSheet): the host answers it with SetResult.</summary>
		public static event Action<Page, ActionSheetArguments> ActionSheetShown;

		/// <summary>Shows the application as the activity does once it is loaded: its views are given to the
		/// platform (so they measure and lay out, and their alerts are shown), and the main page fills the
		/// screen and gets Appearing; so does each later main page (the one it replaces gets Disappearing).</summary>
		public static void ShowApplication(Application application)
		{
			Init();
			Invoke(() =>
			{
				// Each element of a subtree that is added is reported on its own.
				application.DescendantAdded += (sender, e) =>
				{
					if (e.Element is VisualElement view)
						view.IsPlatformEnabled = true;
				};
				application.PropertyChanging += (sender, e) =>
				{
					if (e.PropertyName == nameof(Application.MainPage))
						application.MainPage?.SendDisappearing();
				};
				application.PropertyChanged += (sender, e) =>
				{
					if (e.PropertyName == nameof(Application.MainPage))
						Show(application.MainPage);
				};
				Show(application.MainPage);
			});
		}

		static void Show(Page page)
		{
			if (page == null)
				return;
			Enable(page);
			page.Layout(new Rectangle(Point.Zero, Device.Info.ScaledScreenSize));
			page.SendAppearing();
		}

		/// <summary>Shows a list row as a list renderer does: its view is given to the platform and laid out in the row.</summary>
		public static void ShowCell(ViewCell cell, Rectangle bounds)
		{
			Enable(cell.View);
			cell.View.Layout(bounds);
		}

		static void Enable(Element element)
		{
			if (element is VisualElement view)
				view.IsPlatformEnabled = true;
			foreach (var child in element.Descendants())
				if (child is VisualElement descendant)
					descendant.IsPlatformEnabled = true;
		}
	}
}
