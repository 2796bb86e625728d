using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using ElteVan.Droid.Services.Impl;
using ElteVan.Stubs.Launcher;
using Xunit;

namespace ElteVan.Tests
{
	/// <summary>
	/// The Android head as the Launcher runs it (SplashActivity → MainActivity), against the collection's server.
	/// Each run is a Launcher process of its own: the app's state is static, and a restart is a new process.
	/// </summary>
	[Collection (ServerCollection.Name)]
	public class LauncherTests : IDisposable
	{
		const string Terms = "http://127.0.0.1:5080/web/terms";
		readonly string _data = Path.Combine (Path.GetTempPath (), "eltevan-launcher-" + Guid.NewGuid ().ToString ("N"));

		readonly AppSession _session;

		public LauncherTests (AppSession server)
		{
			_session = server;
		}

		public void Dispose ()
		{
			try { Directory.Delete (_data, true); } catch (IOException) { }
		}

		/// <summary>One Launcher process, driven through its commands.</summary>
		internal sealed class Run : IDisposable
		{
			readonly Process _process;

			public string Screen { get; private set; }

			public Run (string data)
			{
				var dotnet = Environment.GetEnvironmentVariable ("DOTNET_HOST_PATH") ?? "dotnet";
				_process = Process.Start (new ProcessStartInfo (dotnet) {
					ArgumentList = { Path.Combine (AppContext.BaseDirectory, "ElteVan.Launcher.dll"), "--data", data },
					RedirectStandardInput = true, RedirectStandardOutput = true,
				});
				Screen = Read ();
			}

			string Read ()
			{
				var text = new StringBuilder ();
				string line;
				while ((line = _process.StandardOutput.ReadLine ()) != Host.Prompt)
					text.AppendLine (line ?? throw new InvalidOperationException ("the Launcher ended:\n" + text));
				return text.ToString ();
			}

			public string Do (string command)
			{
				_process.StandardInput.WriteLine (command);
				return Screen = Read ();
			}

			/// <summary>Taps the first numbered item whose line holds the text.</summary>
			public string Tap (string text) => Do ("tap " + Number (text));

			public string Number (string text) =>
				Regex.Match (Screen, @"^\[(\d+)\][^\n]*" + Regex.Escape (text), RegexOptions.Multiline | RegexOptions.IgnoreCase).Groups [1].Value;

			public void SignIn ()
			{
				Tap ("Log In");
				Do ("wait (form)");
				Do ("web " + Number ("web:") + " Email=" + AppSession.Email + " Password=" + AppSession.Password);
				Assert.Contains ("Eva de Vries", Do ("wait Eva de Vries"));
			}

			public void Dispose ()
			{
				_process.StandardInput.WriteLine ("quit");
				if (!_process.WaitForExit (15000))
					_process.Kill ();
			}
		}

		[Fact]
		public void TheAppStartsOnTheHomePage ()
		{
			using (var run = new Run (_data)) {
				Assert.StartsWith ("== HomePageList", run.Screen);
				Assert.Contains ("Sign in to see your points", run.Screen);
			}
		}

		[Fact]
		public void TheBackButtonPopsThePage ()
		{
			using (var run = new Run (_data)) {
				Assert.StartsWith ("== LoginPage", run.Tap ("Log In"));
				Assert.StartsWith ("== HomePageList", run.Do ("back"));
			}
		}

		[Fact]
		public void TheSignedInMemberIsKeptAcrossARestart ()
		{
			using (var run = new Run (_data))
				run.SignIn ();
			using (var run = new Run (_data))
				Assert.Contains ("Eva de Vries", run.Do ("wait Eva de Vries"));
		}

		[Fact]
		public void TheCrossAppStorageKeepsTheCredentialEncrypted ()
		{
			using (var run = new Run (_data))
				run.SignIn ();
			var file = Directory.GetFiles (_data, AppStrings.GetString ("CrossAppStorageFile"), SearchOption.AllDirectories).Single ();
			var text = File.ReadAllText (file);
			Assert.DoesNotContain ("Credential", text);
			Assert.Contains ("Credential", new AndroidCryptography ().DecryptString (text));
		}

		[Fact]
		public void APushInTheBackgroundPostsANotificationThatOpensItsPage ()
		{
			using (var run = new Run (_data)) {
				run.SignIn ();
				run.Do ("home");
				run.Do ("push {\"Type\":0,\"Navigation\":6,\"Identifier\":\"" + Terms + "\",\"Message\":\"New terms\"}");
				var id = Regex.Match (run.Do ("notifications"), @"^\[(-?\d+)\] .*\| New terms", RegexOptions.Multiline).Groups [1].Value;
				Assert.StartsWith ("== PushNotificationWebModalPage", run.Do ("tapnotification " + id));
				Assert.StartsWith ("0 notification", run.Do ("notifications"));
			}
		}

		[Fact (Skip = "The Launcher taps the login page's links once it shows them (issue 11).")]
		public void SignInWithFacebookAsAMemberLinksTheAccountOnceTheirPasswordIsGiven ()
		{
			using (var run = new Run (_data)) {
				run.Tap ("Log In");
				run.Do ("wait (form)");
				Assert.StartsWith ("== Browser: ", run.Tap ("Sign in with Facebook"));
				Assert.StartsWith ("alert: Account found", run.Do ("web " + run.Number ("web:") + " Email=" + AppSession.Email + " Name=Eva de Vries"));
				run.Tap ("Link Account");
				run.Do ("wait (form)");
				run.Do ("web " + run.Number ("web:") + " Password=" + AppSession.Password);
				run.Do ("wait linked");
				Assert.Contains ("Eva de Vries", run.Tap ("OK"));
				lock (_session.Server)
					Assert.True (_session.Server.FindEmail (AppSession.Email).Claims.ContainsKey ("Facebook"));
			}
		}

		[Fact]
		public void ADeepLinkOpensItsPage ()
		{
			using (var run = new Run (_data)) {
				run.SignIn ();
				Assert.StartsWith ("== PushNotificationWebModalPage", run.Do ("link com.eltevan.droid:/oauth2redirect?viewpage=WebPage&identifier=" + Terms));
			}
		}
	}
}
