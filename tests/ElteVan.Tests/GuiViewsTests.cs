/*
 * Checks the navigation host and a profile form field with small doubles defined in this file, all
 * run on the main thread through Forms.Invoke. TestPage counts its shown and hidden calls and can
 * veto being dismissed. TestDrawer counts hides. Host just passes a root page to AdminRootPage.
 * Alerts records each alert as "title|body" and answers Cancel. The first test walks one host
 * through pushes, modals, a drawer and back steps, checking the page stack, the titles and the
 * lifecycle counts after each step. The second swaps Alerts in as App.AlertPresenter and reads
 * what a field's error button shows.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ElteVan.Domain.DTO.User.V2;
using ElteVan.GUI.Contracts;
using ElteVan.GUI.Models;
using ElteVan.GUI.Profile.FormViews;
using ElteVan.GUI.Views;
using Xamarin.Forms;
using Xunit;

namespace ElteVan.Tests
{
	/// <summary>
	/// The navigation host as the app drives it, and the profile form fields' validation alerts.
	/// </summary>
	public class GuiViewsTests
	{
		public GuiViewsTests ()
		{
			TestApp.Init ();
			// An app or the staff pages run before may have set upper-case bar titles.
			GUI.Helpers.NavigationHelper.UseUpperCase = false;
		}

		/// <summary>
		/// Shown calls the base method before counting; Hidden only counts.
		/// </summary>
		class TestPage : GeneralNavigationPage
		{
			readonly PresentationStyle _style;
			public int Shown, Hidden;
			public bool Veto;

			public TestPage (string title, PresentationStyle style = PresentationStyle.Navigation)
			{
				Title = title;
				_style = style;
				Content = new StackLayout ();
			}

			/// <summary>
			/// Chooses how PresentPage shows the page. Navigation pushes it. Modal opens a modal.
			/// ModalNavigation pushes the page inside the open modal, which gets a back button.
			/// </summary>
			public override PresentationStyle PreferredPresentationStyle => _style;
			public override void PageWasShown () { base.PageWasShown (); Shown++; }
			public override void PageWasHidden () { Hidden++; }
			/// <summary>
			/// While Veto is set this returns false, which keeps the modal open when its header
			/// button is tapped.
			/// </summary>
			public override Task<bool> ShouldDismiss (IModalPresenter presenter) => Task.FromResult (!Veto);
		}

		class TestDrawer : IDrawerPage
		{
			public int Hidden;
			public View Content { get; } = new StackLayout ();
			public IPagePresenter PagePresenter { get; set; }
			public void PageWillBeShown () { }
			public void PageWasShown () { }
			public void PageWillBeHidden () { }
			public void PageWasHidden () { Hidden++; }
		}

		class Host : AdminRootPage
		{
			public Host (INavigationPage root) : base (root) { }
		}

		class Alerts : IAlertPresentation
		{
			public readonly List<string> Shown = new List<string> ();

			/// <summary>
			/// Every alert is recorded and answered with Cancel, so no other button's action
			/// follows.
			/// </summary>
			public Task<AlertResult> DisplayAlert (string title, string body, string cancelButton, params string [] otherButtons)
			{
				Shown.Add (title + "|" + body);
				return Task.FromResult (AlertResult.Cancel);
			}
		}

		/// <summary>
		/// The bar's centre item is a Label holding the title of the page on top.
		/// </summary>
		static string BarTitle (NavigationManagerPage host) => ((Label)host.GetNavigationBar ().CenterItem).Text;

		[Fact]
		public void NavigationHostPresentsPagesModalsAndDrawerAndGoesBack ()
		{
			Forms.Invoke (() => {
				var root = new TestPage ("Root");
				var host = new Host (root);
				// Appearing shows the root page: this is its first PageWasShown.
				host.SendAppearing ();
				Assert.Equal (1, root.Shown);
				Assert.Equal ("Root", BarTitle (host));

				var second = new TestPage ("Second");
				host.PresentPage (second);
				Assert.Equal (new object [] { root, second }, host.AllPages);
				Assert.Same (host, second.NavigationManagerPage);
				Assert.Equal ("Second", BarTitle (host));
				// Pushing hides the root page. Its PageWasHidden runs once and its content is
				// detached from the host.
				Assert.Equal (1, root.Hidden);
				Assert.Null (root.Content.Parent);

				var modal = new TestPage ("Modal", PresentationStyle.Modal);
				var step = new TestPage ("Step", PresentationStyle.ModalNavigation);
				host.PresentPage (modal);
				host.PresentPage (step);
				Assert.True (host.IsPresentingModalPage ());
				Assert.Same (host, step.PresentingPage);
				// The modal header shows the top modal's title in capitals even though
				// UseUpperCase is off. It shows a back button because Step was pushed inside
				// Modal. Four pages are on the stack: root, second, modal and step.
				Assert.Equal ("STEP", host.GetModalHeader ().HeaderText);
				Assert.True (host.GetModalHeader ().GetBackButton ().IsVisible);
				Assert.Equal (4, host.AllPages.Count ());

				// The back button pops only Step. Modal is left on top with no back button.
				host.GetModalHeader ().GetBackButton ().ClickedHandler ();
				Assert.Equal ("MODAL", host.GetModalHeader ().HeaderText);
				Assert.False (host.GetModalHeader ().GetBackButton ().IsVisible);
				Assert.Equal (1, step.Hidden);

				// With Veto set, the header's close button leaves the modal open. Once Veto is
				// cleared, Back dismisses it, hides the modal container and detaches the modal's
				// content.
				modal.Veto = true;
				host.GetModalHeader ().GetButton ().ClickedHandler ();
				Assert.True (host.IsPresentingModalPage ());
				modal.Veto = false;
				Assert.True (host.Back ());
				Assert.False (host.IsPresentingModalPage ());
				Assert.False (host.GetModalContainer ().IsVisible);
				Assert.Null (modal.ModalContent.Parent);

				var drawer = new TestDrawer ();
				// The drawer is added to the root container. Back closes it first, before any
				// page, and calls its PageWasHidden.
				host.PresentDrawer (drawer);
				Assert.Same (host, drawer.PagePresenter);
				Assert.Contains (host.RootContainer.Children, child => child is Drawer);
				Assert.True (host.Back ());
				Assert.DoesNotContain (host.RootContainer.Children, child => child is Drawer);
				Assert.Equal (1, drawer.Hidden);

				// The next Back pops Second, so root is shown again (Shown = 2). With only root
				// left, Back returns false.
				Assert.True (host.Back ());
				Assert.Equal (new object [] { root }, host.AllPages);
				Assert.Equal ("Root", BarTitle (host));
				Assert.Equal (2, root.Shown);
				Assert.False (host.Back ());

				var finished = false;
				host.PresentPage (second);
				host.PresentPage (new TestPage ("Modal", PresentationStyle.Modal));
				// PopToRoot closes the modal and pops the pushed pages in one call, and its
				// callback has already run by the time it returns.
				host.PopToRoot (true, () => finished = true);
				Assert.True (finished);
				Assert.False (host.IsPresentingModalPage ());
				Assert.Equal (new object [] { root }, host.AllPages);
			});
			// Lets anything the host queued on the main thread finish before the next test.
			Assert.True (Forms.WaitIdle ());
		}

		[Fact]
		public void InvalidFormFieldShowsItsErrorsInAnAlert ()
		{
			var alerts = new Alerts ();
			var previous = App.AlertPresenter;
			// App.AlertPresenter is static, so the previous presenter is put back in finally.
			App.AlertPresenter = alerts;
			try {
				Forms.Invoke (() => {
					var definition = new TextProfileField { Display = "Name", IsRequired = true, Regex = "^[A-Z]", RegexErrorMessage = "Starts with a capital." };
					var field = new TextEntryView { ProfileField = new ProfileField { Definition = definition } };

					// The field is empty and required, so only the "is required" line is shown.
					// Localized swaps the resource strings for their keys so the check doesn't
					// depend on the UI language.
					Assert.False (field.IsValid ());
					field.ErrorButton.ClickedHandler ();
					Assert.Equal ("FixError|IncompleteProfileBody\n\nName is required.", Localized (alerts.Shown.Last ()));

					// Text typed into the entry goes straight into ProfileField.Value. "bob" fails
					// the regex, so the alert body ends with the regex's error message.
					field.GetEntry ().Text = "bob";
					Assert.Equal ("bob", field.ProfileField.Value);
					field.ErrorButton.ClickedHandler ();
					Assert.EndsWith ("\n\nStarts with a capital.", alerts.Shown.Last ());

					// Server-side errors, when set, replace that message with one dash-led line
					// per error.
					field.ValidationErrors = new List<string> { "Taken.", "Too short." };
					field.ErrorButton.ClickedHandler ();
					Assert.EndsWith ("\n\n- Taken.\n- Too short.", alerts.Shown.Last ());

					// A valid field's error button shows nothing, so the count stays at the three
					// alerts already shown.
					field.ValidationErrors = null;
					field.GetEntry ().Text = "Bob";
					Assert.True (field.IsValid ());
					field.ErrorButton.ClickedHandler ();
					Assert.Equal (3, alerts.Shown.Count);
				});
			} finally {
				App.AlertPresenter = previous;
			}
		}

		static string Localized (string alert) => alert
			.Replace (Mobile.Localization.AppResources.FixError, "FixError")
			.Replace (Mobile.Localization.AppResources.IncompleteProfileBody, "IncompleteProfileBody");
	}
}
