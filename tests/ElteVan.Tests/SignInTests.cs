using System;
using System.Collections.Generic;
using System.Linq;
using Autofac;
using ElteVan.Domain.DTO.Business.V2;
using ElteVan.GUI.Login;
using ElteVan.GUI.Models;
using ElteVan.GUI.Services.Contracts;
using ElteVan.GUI.Views;
using ElteVan.Template.BottomBar;
using ElteVan.Template.Module.BasicPointCounter;
using Xunit;

namespace ElteVan.Tests
{
	/// <summary>
	/// Sign-in, sign-out and the home after sign-in, from new App() against the stand-in server.
	/// </summary>
	[Collection (ServerCollection.Name)]
	public class SignInTests
	{
		readonly AppSession _session;

		public SignInTests (AppSession session)
		{
			_session = session;
			session.NewApp ();
		}

		string PointCounter => AppSession.Named<CustomFontStateLabel> (AppSession.Find<BasicPointCounter> (_session.Home), "PointNumber").Text;

		string UserLabel => AppSession.Named<CustomFontStateLabel> (AppSession.Find<MoreBar> (_session.Home), "UserLabel").Text;

		[Fact]
		public void MemberSignsInAndTheHomeShowsTheirPointsAndName ()
		{
			var registered = TestApp.PushRegistration.Registered;
			_session.SignIn ();

			_session.WaitFor (() => PointCounter == "500", "the member's 500 points");
			Assert.Equal ("Eva de Vries", UserLabel);
			Assert.Equal ("member@eltevan.test", App.CurrentUser.Email);
			Assert.True (TestApp.PushRegistration.Registered > registered);
		}

		[Fact]
		public void SignInWithGoogleInTheBrowserSignsInANewMember ()
		{
			var login = _session.OpenLogin ();
			AppSession.Click (AppSession.WebView (login), "Sign in with Google");

			// The device's browser, as the Launcher's: the consent form redirects to the app's own address, whose
			// code MainActivity hands to the Google sign-on.
			Uri redirect = null;
			var browser = Xamarin.Forms.Forms.Invoke (() => new XLabs.Forms.Controls.HybridWebView { ShouldOverrideUrlLoading = to => (redirect = to) != null, Uri = Xamarin.Forms.Forms.OpenedUris.Last () });
			Assert.True (browser.Loading.Wait (15000));
			Assert.True (browser.SubmitForm (new Dictionary<string, string> { { "Email", "new.google@eltevan.test" }, { "Name", "Nora Google" } }).Wait (15000));
			App.Container.Resolve<IGoogleSignOn> ().ReceivedGoogleCode (Android.Net.Uri.Parse (redirect.AbsoluteUri).GetQueryParameter ("code"));

			_session.WaitFor (() => App.CurrentUser?.Email == "new.google@eltevan.test" && !(_session.Top is LoginPage), "the new member's home");
			Assert.Equal ("Nora Google", UserLabel);
			Assert.True (_session.Server.FindEmail ("new.google@eltevan.test").Claims.ContainsKey ("Google"));
		}

		[Fact]
		public void WrongPasswordShowsTheErrorAndStaysOnTheLoginPage ()
		{
			var login = _session.OpenLogin ();
			_session.SubmitLogin (AppSession.Email, "wrong");

			Assert.Contains ("not correct", AppSession.WebView (login).Html);
			Assert.Same (login, _session.Top);
			Assert.False (_session.SignedIn);
			Assert.Null (App.CurrentUser);
		}

		[Fact]
		public void ForgottenPasswordAsksTheServerForAResetAndReturnsToTheLoginPage ()
		{
			var login = _session.OpenLogin ();
			AppSession.Click (AppSession.WebView (login), "Forgot your password?");
			_session.WaitFor (() => _session.Top is ForgotLoginPage forgot && (AppSession.WebView (forgot).Html ?? "").Contains ("<form"), "the forgot form");

			var web = AppSession.WebView ((ForgotLoginPage)_session.Top);
			Assert.True (web.SubmitForm (new System.Collections.Generic.Dictionary<string, string> { { "Email", AppSession.Email } }).Wait (15000));
			Assert.NotNull (_session.Server.FindEmail (AppSession.Email).ResetRequested);
			AppSession.Click (web, "Back to sign in");

			_session.WaitForLogin ();
		}

		[Fact]
		public void SigningOutFromTheMenuReturnsToTheLoginPage ()
		{
			_session.SignIn ();
			var list = _session.OpenMoreMenu ();
			Xamarin.Forms.Forms.Invoke (() => list.SelectedItem = list.ItemsSource.Cast<ActionCellModel> ().Single (r => r.ActionType == ActionType.SignOut));

			_session.WaitFor (() => _session.Top is LoginPage && !_session.SignedIn, "the login page, signed out");
			Assert.Contains (_session.Alerts, a => a.StartsWith (Mobile.Localization.AppResources.SignOut + "|"));
		}

		[Fact]
		public void AnEndedSessionSignsTheMemberOutToTheLoginPage ()
		{
			_session.SignIn ();
			_session.WaitFor (() => PointCounter == "500", "the member's points");

			// The server forgets the token; opening the inbox gets a 401.
			lock (_session.Server)
				_session.Server.AccessTokens.Clear ();
			_session.TapTile<MessageHomeCellModel> ();

			_session.WaitFor (() => _session.Top is LoginPage, "the login page");
			Assert.False (_session.SignedIn);
			Assert.Null (App.CurrentUser);
			Assert.Contains (_session.Alerts, a => a.StartsWith (Mobile.Localization.AppResources.UnauthorizedUserTitle));
		}

		[Fact]
		public void PushNavigationWhileSignedOutIsReplayedAfterSignIn ()
		{
			var terms = AppStrings.GetString ("BaseAddress") + "web/Terms";
			App.PushActionResponder.ProcessPushAction (new PushNavigationAction { Navigation = PageCategory.WebPage, Identifier = terms, Message = "New terms" });
			_session.WaitForLogin ();

			_session.SubmitLogin (AppSession.Email, AppSession.Password);

			_session.WaitFor (() => _session.Top is PushNotificationWebModalPage, "the pushed page");
			Assert.Equal (terms, ((PushNotificationWebModalPage)_session.Top).UrlString);
			Assert.Contains (_session.Alerts, a => a.EndsWith ("|New terms"));
		}
	}
}
