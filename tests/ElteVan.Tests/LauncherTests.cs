/*
 * Runs the Android head in a Launcher process of its own for each Run, driven over redirected
 * standard input and output. Run reads the output lines up to the Launcher's prompt line as one
 * screen. Do writes a command and reads the next screen, and the helpers find numbered items on
 * the latest screen by their text. Each test instance gets its own data directory, so two Runs in
 * one test share the device storage as a restart would; Dispose deletes the directory. Tests check
 * screens and notifications, and what the server stored.
 */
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
		/// <summary>
		/// Used as the page identifier of a push and of a deep link; both open it in the web modal
		/// page.
		/// </summary>
		const string Terms = "http://127.0.0.1:5080/web/terms";
		readonly string _data = Path.Combine (Path.GetTempPath (), "eltevan-launcher-" + Guid.NewGuid ().ToString ("N"));

		readonly AppSession _server;

		public LauncherTests (AppSession server)
		{
			_server = server;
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

			public Run (string data, string locale = null)
			{
				// Falls back to dotnet on the PATH when DOTNET_HOST_PATH is unset.
				var dotnet = Environment.GetEnvironmentVariable ("DOTNET_HOST_PATH") ?? "dotnet";
				var start = new ProcessStartInfo (dotnet) {
					ArgumentList = { Path.Combine (AppContext.BaseDirectory, "ElteVan.Launcher.dll"), "--data", data },
					RedirectStandardInput = true, RedirectStandardOutput = true,
				};
				// LC_ALL sets the locale the child process's culture is taken from, for the Dutch
				// sign-up case.
				if (locale != null)
					start.Environment ["LC_ALL"] = locale;
				_process = Process.Start (start);
				// The start screen is read before the constructor returns, so Screen holds it from
				// the first check on.
				Screen = Read ();
			}

			string Read ()
			{
				var text = new StringBuilder ();
				string line;
				// ReadLine returns null once the process has ended. The throw expression turns
				// that into an error carrying everything read so far. The prompt line itself is
				// never added to the text.
				while ((line = _process.StandardOutput.ReadLine ()) != Host.Prompt)
					text.AppendLine (line ?? throw new InvalidOperationException ("the Launcher ended:\n" + text));
				return text.ToString ();
			}

			public string Do (string command)
			{
				_process.StandardInput.WriteLine (command);
				// Each reply replaces Screen, so Tap and Type that follow number their items from
				// this latest screen.
				return Screen = Read ();
			}

			/// <summary>Taps the first numbered item whose line holds the text.</summary>
			public string Tap (string text) => Do ("tap " + Number (text));

			/// <summary>
			/// Multiline, case-insensitive: finds the first line that starts with [n] and holds the
			/// text further along, so "[3] Log In" with "Log In" gives "3". With no match, the
			/// empty group value is sent without a number.
			/// </summary>
			public string Number (string text) =>
				Regex.Match (Screen, @"^\[(\d+)\][^\n]*" + Regex.Escape (text), RegexOptions.Multiline | RegexOptions.IgnoreCase).Groups [1].Value;

			public string Type (string text, string value) => Do ("type " + Number (text) + " " + value);

			/// <summary>Opens the login page and follows its link of that text.</summary>
			public string LoginLink (string text)
			{
				Tap ("Log In");
				// The link is waited for by its text, and its number is then read from the screen
				// that the wait returned.
				Do ("wait link: " + text);
				return Tap ("link: " + text);
			}

			/// <summary>Follows the login page's "Sign in with PROVIDER" and sends the sign-in stand-in's form in the browser.</summary>
			public void SignInWith (string provider, string email, string name)
			{
				LoginLink ("Sign in with " + provider);
				Assert.StartsWith ("== Browser: ", Do ("wait /authorize?"));
				Do ("wait (form)");
				// Number("web:") finds the web view's item on the current screen, and the field
				// pairs follow it in one command.
				Do ("web " + Number ("web:") + " Email=" + email + " Name=" + name);
			}

			public void SignIn ()
			{
				Tap ("Log In");
				Do ("wait (form)");
				// Uses the same member credentials as AppSession. Waiting for the member's name
				// confirms the signed-in home.
				Do ("web " + Number ("web:") + " Email=" + AppSession.Email + " Password=" + AppSession.Password);
				Assert.Contains ("Eva de Vries", Do ("wait Eva de Vries"));
			}

			public void Dispose ()
			{
				// The process gets "quit" and up to 15 seconds to exit before it is killed, so it
				// doesn't outlive the test.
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
			// Both runs use the same _data, so the second starts from the sign-in the first saved.
			using (var run = new Run (_data))
				Assert.Contains ("Eva de Vries", run.Do ("wait Eva de Vries"));
		}

		[Fact]
		public void TheAccountOnTheDeviceSignsInAgainAfterAReinstall ()
		{
			using (var run = new Run (_data))
				run.SignIn ();
			// A reinstall keeps external storage (the cross-app credential) and loses the rest.
			foreach (var dir in new [] { "shared_prefs", "forms" }.Select (d => Path.Combine (_data, d)).Where (Directory.Exists))
				Directory.Delete (dir, true);
			// After the deletion only the cross-app credential is left, and the login page offers
			// to use the account on the device.
			using (var run = new Run (_data)) {
				run.LoginLink ("Use the account on this device");
				Assert.Contains ("Eva de Vries", run.Do ("wait Eva de Vries"));
			}
		}

		// A phone set to Dutch writes dates with dashes and reads them day first; the birthday is kept as MM/dd/yyyy all the same.
		[Theory, InlineData (null), InlineData ("nl_NL.UTF-8")]
		public void ANewMemberSignsUpWithABirthdayAndAGender (string locale)
		{
			// The theory runs twice against the same server, so each case signs up with its own
			// email.
			var email = locale == null ? "nina@eltevan.test" : "nina.nl@eltevan.test";
			using (var run = new Run (_data, locale)) {
				run.LoginLink ("Create an account");
				run.Do ("wait (Email");
				// The date is typed as year-month-day in both locales. The server is expected to
				// store 05/17/1992 and F for Female either way.
				foreach (var (field, value) in new [] { ("(Email", email), ("(Password", "Secret12"), ("(Confirm", "Secret12"), ("(First", "Nina"), ("(Last", "Bakker"), ("date:", "1992-05-17"), ("choice:", "Female") })
					run.Type (field, value);
				run.Tap ("Sign Up");
				Assert.Contains ("Nina Bakker", run.Do ("wait Nina Bakker"));
			}
			var profile = _server.Server.FindEmail (email).Profile;
			Assert.Equal (("05/17/1992", "F"), (profile ["birthday"], profile ["gender"]));
		}

		[Fact]
		public void TheCrossAppStorageKeepsTheCredentialEncrypted ()
		{
			using (var run = new Run (_data))
				run.SignIn ();
			// The file name comes from AppStrings, and Single requires exactly one such file under
			// the data directory. The raw text lacks "Credential"; AndroidCryptography's
			// decryption brings it back.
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
				// Notification lines read "[id] … | text", and the id may be negative, hence -?.
				// Tapping it opens the page and clears the notification, so the list then reports
				// 0.
				var id = Regex.Match (run.Do ("notifications"), @"^\[(-?\d+)\] .*\| New terms", RegexOptions.Multiline).Groups [1].Value;
				Assert.StartsWith ("== PushNotificationWebModalPage", run.Do ("tapnotification " + id));
				Assert.StartsWith ("0 notification", run.Do ("notifications"));
			}
		}

		[Fact]
		public void SignInWithGoogleSignsInANewMember ()
		{
			using (var run = new Run (_data)) {
				run.SignInWith ("Google", "new.google@eltevan.test", "Nora Google");
				Assert.Contains ("Nora Google", run.Do ("wait Nora Google"));
			}
			// The server state is read under its lock, as everywhere else in these tests.
			lock (_server.Server)
				Assert.True (_server.Server.FindEmail ("new.google@eltevan.test").Claims.ContainsKey ("Google"));
		}

		[Fact]
		public void SignInWithFacebookAsAMemberLinksTheAccountOnceTheirPasswordIsGiven ()
		{
			using (var run = new Run (_data)) {
				// Facebook with an existing member's email raises "Account found". Linking asks
				// for that member's password, after which the server record holds a Facebook
				// claim.
				run.SignInWith ("Facebook", AppSession.Email, "Eva de Vries");
				Assert.StartsWith ("alert: Account found", run.Do ("wait Account found"));
				run.Tap ("Link Account");
				run.Do ("wait (form)");
				run.Do ("web " + run.Number ("web:") + " Password=" + AppSession.Password);
				run.Do ("wait linked");
				Assert.Contains ("Eva de Vries", run.Tap ("OK"));
				lock (_server.Server)
					Assert.True (_server.Server.FindEmail (AppSession.Email).Claims.ContainsKey ("Facebook"));
			}
		}

		[Fact]
		public void SigningUpWithTheEmailOfAGoogleOnlyMemberLinksGoogleAndSetsThePassword ()
		{
			using (var run = new Run (_data)) {
				// A member created through Google signs out and then signs up with the same email.
				// The server answers "Account Exists", linking through Google follows, and the
				// password typed at sign-up is the one the server keeps.
				run.SignInWith ("Google", "nora@eltevan.test", "Nora Vos");
				run.Do ("wait Nora Vos");
				run.Tap ("moredots");
				run.Tap ("Sign out");
				run.Tap ("Yes");
				run.Do ("wait link: Create an account");
				run.Tap ("link: Create an account");
				run.Do ("wait (Email");
				foreach (var (field, value) in new [] { ("(Email", "nora@eltevan.test"), ("(Password", "Nora1234"), ("(Confirm", "Nora1234"), ("(First", "Nora"), ("(Last", "Vos") })
					run.Type (field, value);
				run.Tap ("Sign Up");
				Assert.StartsWith ("alert: Account Exists", run.Do ("wait Account Exists"));
				run.Tap ("Google");
				run.Do ("wait (form)");
				run.Do ("web " + run.Number ("web:") + " Email=nora@eltevan.test Name=Nora Vos");
				run.Do ("wait linked");
				run.Tap ("OK");
				Assert.StartsWith ("== HomePageList", run.Do ("wait Nora Vos"));
			}
			lock (_server.Server)
				Assert.Equal ("Nora1234", _server.Server.FindEmail ("nora@eltevan.test").Password);
		}

		[Fact]
		public void ADeepLinkOpensItsPage ()
		{
			using (var run = new Run (_data)) {
				run.SignIn ();
				// The redirect scheme carries viewpage=WebPage and the page's address as
				// identifier, and opens the web modal page on top of the signed-in home.
				Assert.StartsWith ("== PushNotificationWebModalPage", run.Do ("link com.eltevan.droid:/oauth2redirect?viewpage=WebPage&identifier=" + Terms));
			}
		}
	}
}
