using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Autofac;
using ElteVan.GUI.Contracts;
using ElteVan.GUI.Home;
using ElteVan.GUI.Services.Contracts;
using ElteVan.GUI.Views;
using ElteVan.Stubs.Server;
using Microsoft.AspNetCore.Builder;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;

namespace ElteVan.Tests
{
	/// <summary>
	/// The tests that talk to the stand-in server (port 5080 is fixed): one server for the collection.
	/// </summary>
	[CollectionDefinition (Name)]
	public class ServerCollection : ICollectionFixture<AppSession>
	{
		public const string Name = "Server";
	}

	/// <summary>
	/// Starts the stand-in server in this process and the headless platform (with TestApp's platform
	/// services), and runs the app as the device would: NewApp() signs any member out, builds a new App
	/// and shows it. Alerts are recorded in Alerts ("title|body") and answered by Answer (by default the
	/// accept button when there is one).
	/// </summary>
	public sealed class AppSession : IDisposable
	{
		public const string Email = "member@eltevan.test", Password = "Member123";

		readonly WebApplication _server;

		public readonly List<string> Alerts = new List<string> ();
		public Func<AlertArguments, bool> Answer = alert => alert.Accept != null;

		public App App { get; private set; }

		public AppSession ()
		{
			TestApp.Init ();
			// Another test run on this machine may hold the fixed port for a while.
			for (var clock = Stopwatch.StartNew (); ; Thread.Sleep (500)) {
				try {
					var probe = new System.Net.Sockets.TcpListener (System.Net.IPAddress.Loopback, new Uri (AppStrings.GetString ("BaseAddress")).Port);
					probe.Start ();
					probe.Stop ();
					break;
				} catch (System.Net.Sockets.SocketException) when (clock.Elapsed.TotalSeconds < 120) {
				}
			}
			_server = ServerHost.Start ();
			Forms.AlertShown += (page, alert) => {
				lock (Alerts)
					Alerts.Add (alert.Title + "|" + alert.Message);
				alert.SetResult (Answer (alert));
			};
		}

		public State Server => ServerHost.State;

		public NavigationManagerPage Host => (NavigationManagerPage)App.MainPage;

		public HomePage Home => (HomePage)Host.AllPages.First ();

		/// <summary>The page on top: the modal shown, else the last page pushed.</summary>
		public object Top => Forms.Invoke (() => Host?.AllPages.LastOrDefault ());

		public bool SignedIn => App.Container.Resolve<IAuthService> ().AccessToken != null;

		public App NewApp ()
		{
			Forms.Invoke (() => App.Container?.Resolve<IAuthService> ().DestoryAllTokens ());
			Assert.True (Forms.WaitIdle ());
			// An inbox list leaves its delete handler in this static, which would keep the old app alive.
			MessageCell.Delete = null;
			var old = Replace ();
			// The app before this one (its pages and ErrorHandler) must stop listening to the messages:
			// it goes once its last timer (a point counter) has run out and the main thread has moved on.
			for (var clock = Stopwatch.StartNew (); old.IsAlive; Thread.Sleep (50)) {
				Assert.True (clock.Elapsed.TotalSeconds < 10, "The app before is still alive.");
				Forms.Invoke (() => { });
				GC.Collect ();
				GC.WaitForPendingFinalizers ();
			}
			lock (Alerts)
				Alerts.Clear ();
			Answer = alert => alert.Accept != null;
			Forms.ShowApplication (App);
			Assert.True (Forms.WaitIdle ());
			return App;
		}

		[System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		WeakReference Replace ()
		{
			var old = new WeakReference (App);
			App = Forms.Invoke (() => new App ());
			return old;
		}

		/// <summary>Waits until the condition, read on the main thread, holds.</summary>
		public void WaitFor (Func<bool> condition, string what, int seconds = 15)
		{
			var clock = Stopwatch.StartNew ();
			while (!Forms.Invoke (condition)) {
				if (clock.Elapsed.TotalSeconds >= seconds)
					Assert.Fail ("Timed out waiting for " + what + "; on top: " + Top + "; alerts: " + string.Join (" / ", Alerts));
				Thread.Sleep (20);
			}
		}

		/// <summary>Waits until a page of that type is on top and returns it.</summary>
		public T WaitForTop<T> () where T : class
		{
			WaitFor (() => Top is T, typeof (T).Name);
			return (T)Top;
		}

		/// <summary>Taps the home tile of that model type.</summary>
		public void TapTile<TModel> ()
		{
			var button = Forms.Invoke (() => Home.Descendants ().OfType<Template.Module.HorizLabelCompoundLayout.LabelModelTile> ().First (t => t.BindingContext is TModel).FindByName<BadgedStateButton> ("Button"));
			Forms.Invoke (() => button.ClickedHandler ());
		}

		/// <summary>Opens the more menu from the bottom bar and returns its list once it is filled.</summary>
		public ListView OpenMoreMenu ()
		{
			var reveal = Named<BadgedStateButton> (Find<Template.BottomBar.MoreBar> (Home), "RevealButton");
			Forms.Invoke (() => reveal.ClickedHandler ());
			var list = default (ListView);
			WaitFor (() => (list = Find<Template.BottomBar.HomeAbsoluteLayout> (Home).MorePage?.FindByName<ListView> ("ListView"))?.ItemsSource != null, "the more menu");
			return list;
		}

		/// <summary>The named view of a XAML page or view (its x:Name).</summary>
		public static T Named<T> (Element root, string name) where T : Element => Forms.Invoke (() => root.FindByName<T> (name));

		public static T Find<T> (Element root) where T : Element =>
			Forms.Invoke (() => root is T self ? self : root.Descendants ().OfType<T> ().FirstOrDefault ());

		/// <summary>Taps the user button of the bottom bar ("Login" while signed out) and waits for the login form.</summary>
		public GUI.Login.LoginPage OpenLogin ()
		{
			var userButton = Named<BadgedStateButton> (Find<Template.BottomBar.MoreBar> (Home), "UserButton");
			Forms.Invoke (() => userButton.ClickedHandler ());
			return WaitForLogin ();
		}

		/// <summary>Waits until the login page is on top with its sign-in form loaded.</summary>
		public GUI.Login.LoginPage WaitForLogin ()
		{
			WaitFor (() => Top is GUI.Login.LoginPage login && (WebView (login).Html ?? "").Contains ("<form"), "the login form");
			return (GUI.Login.LoginPage)Top;
		}

		public static HybridWebViewCustom WebView (Page page) => Named<HybridWebViewCustom> (page, "WebView");

		/// <summary>Taps the link of that text on the page loaded in the web view (runs its onclick).</summary>
		public static void Click (HybridWebViewCustom web, string text) => web.Click (text);

		/// <summary>Fills in and sends the sign-in form of the login page on top, and waits for the reply page.</summary>
		public void SubmitLogin (string email, string password)
		{
			var web = WebView ((Page)Top);
			Assert.True (web.SubmitForm (new Dictionary<string, string> { { "Email", email }, { "Password", password } }).Wait (15000));
		}

		/// <summary>Signs in through the login page and waits until the home has the member's account.</summary>
		public void SignIn (string email = Email, string password = Password)
		{
			OpenLogin ();
			SubmitLogin (email, password);
			WaitFor (() => App.CurrentUser != null && !(Top is GUI.Login.LoginPage), "the signed-in home");
		}

		public void Dispose ()
		{
			_server.StopAsync ().Wait ();
			((IDisposable)_server).Dispose ();
		}
	}
}
