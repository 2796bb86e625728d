/*
 * Tests the store, purchase, redeem, history, sign-up, profile and settings flows against the
 * in-process server, checking both the UI and the member's User record. The constructor copies the
 * member's points, lists, profile and settings under the server lock, and Dispose assigns those
 * copies back, so a purchase or an edit in one test does not carry over to the next. Helpers tap
 * buttons and search a page's visual tree on the UI thread. OpenStore signs in and waits until all
 * five rewards are shown, OpenItem waits for a purchase page to become visible, and Buy chains
 * OpenItem, the purchase button and the confirm page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using ElteVan.GUI.Models;
using ElteVan.GUI.Profile.FormViews;
using ElteVan.GUI.Views;
using ElteVan.Stubs.Server;
using ElteVan.Template.BottomBar;
using ElteVan.Template.Feature.BasicStore;
using ElteVan.Template.Feature.Menu;
using ElteVan.Template.Feature.Profile;
using ElteVan.Template.Feature.Purchase;
using ElteVan.Template.Feature.Redeem;
using ElteVan.Template.Feature.RewardHistory;
using ElteVan.Template.Module.FullWidth;
using Xamarin.Forms;
using Xunit;

namespace ElteVan.Tests
{
	/// <summary>
	/// The store, purchase, redeem, reward history, sign-up, profile and more-menu pages as the app
	/// joins them with the stand-in server. The member's server state is put back after each test.
	/// </summary>
	[Collection (ServerCollection.Name)]
	public class StoreAndAccountTests : IDisposable
	{
		readonly AppSession _s;
		readonly User _member;
		readonly int _points;
		/// <summary>
		/// ToList makes new lists, so a test that adds to or removes from the member's lists leaves
		/// these saved copies unchanged.
		/// </summary>
		readonly List<JsonObject> _rewards, _history, _activities;
		readonly Dictionary<string, string> _profile;
		readonly Dictionary<string, (bool, bool)> _settings;

		public StoreAndAccountTests (AppSession session)
		{
			_s = session;
			session.NewApp ();
			lock (session.Server) {
				// First throws if the configured member's email is not among the server's users.
				_member = session.Server.Users.First (u => u.Email == AppSession.Email);
				(_points, _rewards, _history, _activities) = (_member.AvailablePoints, _member.Rewards.ToList (), _member.History.ToList (), _member.Activities.ToList ());
				(_profile, _settings) = (new Dictionary<string, string> (_member.Profile), new Dictionary<string, (bool, bool)> (_member.Settings));
			}
		}

		public void Dispose ()
		{
			// The saved copies replace whatever the test left behind, under the same lock the
			// tests take on Server.
			lock (_s.Server)
				(_member.AvailablePoints, _member.Rewards, _member.History, _member.Activities, _member.Profile, _member.Settings) = (_points, _rewards, _history, _activities, _profile, _settings);
		}

		/// <summary>
		/// Taps the view itself when it is a BadgedStateButton; otherwise it taps the button three
		/// parents up, for a child inside a button's layout.
		/// </summary>
		static void Tap (Element view) => Forms.Invoke (() => (view as BadgedStateButton ?? view.Parent.Parent.Parent as BadgedStateButton).ClickedHandler ());

		static T Named<T> (Element root, string name) where T : Element => AppSession.Named<T> (root, name);

		/// <summary>
		/// Collects every descendant of type T on the UI thread and returns it as a list; later
		/// changes to the page do not update that list.
		/// </summary>
		static List<T> All<T> (GUI.Contracts.INavigationPage page) => Forms.Invoke (() => page.NavPageContent.Descendants ().OfType<T> ().ToList ());

		/// <summary>
		/// Views with a null Reward are left out, so the list holds only the names of bound
		/// rewards.
		/// </summary>
		static List<string> Rewards (StorePage store) => All<StoreAvailableItemView> (store).Where (v => v.Reward != null).Select (v => v.Reward.Name).ToList ();

		/// <summary>The whole store, from the more menu.</summary>
		StorePage OpenStore ()
		{
			_s.SignIn ();
			var list = _s.OpenMoreMenu ();
			Forms.Invoke (() => list.SelectedItem = list.ItemsSource.Cast<ActionCellModel> ().Single (r => r.Target == "StorePage"));
			var store = _s.WaitForTop<StorePage> ();
			// The member's full store holds five rewards; until all five are shown, OpenItem could
			// miss the item it looks for.
			_s.WaitFor (() => Rewards (store).Count == 5, "the store's rewards");
			return store;
		}

		PurchasePage OpenItem (StorePage store, string name)
		{
			Tap (All<StoreAvailableItemView> (store).First (v => v.Reward?.Name == name));
			var page = _s.WaitForTop<PurchasePage> ();
			// A purchase page counts as loaded once its scroll view is no longer fully
			// transparent.
			_s.WaitFor (() => page.FindByName<ScrollView> ("ScrollView").Opacity > 0, "the purchase page");
			return page;
		}

		void Buy (StorePage store, string name)
		{
			Tap (Named<BadgedStateButton> (OpenItem (store, name), "PurchaseButton"));
			// A purchase is sent only after Continue on the ConfirmPage.
			Tap (Named<BadgedStateTextButton> (_s.WaitForTop<ConfirmPage> (), "ContinueButton"));
		}

		[Fact]
		public void BuyingAnAffordableRewardTakesItsPointsAndListsItInMyRewards ()
		{
			var store = OpenStore ();
			Buy (store, "Free coffee");

			_s.WaitFor (() => All<StorePurchasedCellView> (store).Any (c => Named<Label> (c, "RewardLabel").Text == "Free coffee"), "the coffee in my rewards");
			// The member starts with 500 points, so a balance of 400 means the coffee cost 100.
			Assert.Equal (400, _member.AvailablePoints);
			Assert.Same (store, _s.Top);
		}

		[Fact]
		public void TheHomeTileListsTheCategoriesAndACategoryOpensItsRewards ()
		{
			_s.SignIn ();
			// The store tile is found by its binding context type, since all home tiles share the
			// same cell view.
			var tile = Forms.Invoke (() => _s.Home.Descendants ().OfType<HomePageCellContent> ().First (c => c.BindingContext is StoreHomeCellModel));
			Tap (Named<BadgedStateButton> (tile, "CellButton"));
			var categories = _s.WaitForTop<StoreCategoryPage> ();
			_s.WaitFor (() => All<StoreAvailableItemView> (categories).Count (v => v.Reward != null) == 3, "the store's categories");
			Tap (All<StoreAvailableItemView> (categories).First (v => v.Reward?.Name == "Merchandise"));

			var store = _s.WaitForTop<StorePage> ();
			_s.WaitFor (() => Rewards (store).Any (), "the category's rewards");
			// Assert.Equal compares the sequences in order, so the category's rewards must arrive
			// in this order.
			Assert.Equal (new [] { "ElteVan tote bag", "Concert tickets" }, Rewards (store));
		}

		[Fact]
		public void AnUnaffordableRewardIsRefusedAndThePointsStay ()
		{
			var store = OpenStore ();
			// Unaffordable at the balance loaded with the store, so the purchase button is
			// disabled.
			Assert.False (Named<BadgedStateButton> (OpenItem (store, "Concert tickets"), "PurchaseButton").Enabled);
			Tap (Named<BadgedStateButton> ((Page)_s.Top, "CancelButton"));

			// The points were spent elsewhere after the store loaded: the server refuses the purchase.
			lock (_s.Server)
				_member.AvailablePoints = 50;
			// The store still shows the old balance, so the app lets the coffee through. The
			// server holds 50 points against a cost of 100 and refuses with "You need 50 more
			// points".
			Buy (_s.WaitForTop<StorePage> (), "Free coffee");

			_s.WaitFor (() => _s.Alerts.Any (a => a.StartsWith (Mobile.Localization.AppResources.PurchaseFailed + "|You need 50 more points")), "the refusal");
			Assert.Equal (50, _member.AvailablePoints);
			Assert.Empty (_member.Rewards);
			// After a refusal the app stays on the ConfirmPage instead of returning to the store.
			Assert.IsType<ConfirmPage> (_s.Top);
		}

		[Fact]
		public void AFreeRewardCostsNothing ()
		{
			var page = OpenItem (OpenStore (), "Welcome cookie");
			// The label shows the balance after purchase: 500 - 0 = 500.
			Assert.Equal ("500 points", Named<Label> (page, "ResultLabel").Text);
		}

		[Fact]
		public void RedeemingARewardShowsItsCodeAndMovesItToTheHistory ()
		{
			var store = OpenStore ();
			Buy (store, "Free coffee");
			_s.WaitFor (() => All<StorePurchasedCellView> (store).Any (), "my rewards");
			// Single also checks that the bought coffee is the only purchased reward.
			Tap (Named<BadgedStateButton> (All<StorePurchasedCellView> (store).Single (), "RedeemButton"));

			var redeem = _s.WaitForTop<RedeemPage> ();
			_s.WaitFor (() => !string.IsNullOrEmpty (Named<BadgedStateTextButton> (redeem, "RedemptionCode").Label.Text), "the code");
			// Once the redemption code is shown, the reward has been taken off the member's
			// server-side list.
			Assert.Empty (_member.Rewards);

			Tap (Named<BadgedStateButton> (redeem, "CloseButton"));
			// The store's right navigation item opens the reward history.
			Forms.Invoke (() => ((NavigationButton)_s.WaitForTop<StorePage> ().RightItem).ClickedHandler ());
			var history = Named<RewardHistoryListView> (_s.WaitForTop<RewardHistoryPage> (), "RewardHistoryListView");
			_s.WaitFor (() => history.ModelContent.Any (h => h.DealName == "Free coffee"), "the coffee in the history");
		}

		[Fact]
		public void ANewAccountIsCreatedAndSignsIn ()
		{
			SignUp ("new@eltevan.test", "Secret12");
			// A new app with a sign-in by the new credentials shows that the account exists on the
			// server and does not rely on the session created at sign-up.
			_s.NewApp ();
			_s.SignIn ("new@eltevan.test", "Secret12");
			Assert.Equal ("new@eltevan.test", App.CurrentUser.Email);
		}

		// Through the login page's link and the profile form (its pages go with this method's frame).
		void SignUp (string email, string password)
		{
			var login = _s.OpenLogin ();
			Forms.Invoke (() => AppSession.Click (AppSession.WebView (login), "Create an account"));
			var profile = _s.WaitForTop<ProfilePage> ();
			// The profile fields are built after the page appears, so the test waits until the
			// container has children.
			_s.WaitFor (() => Named<StackLayout> (profile, "UserProfileFields").Children.Count > 0, "the profile fields");
			Forms.Invoke (() => {
				profile.EmailEntryView.SetValue (email);
				profile.PrimaryPasswordEntryView.SetValue (password);
				profile.ConfirmPasswordEntryView.SetValue (password);
				// The first two text fields get "New"; the check below expects the server's
				// firstname to have been set from one of them.
				foreach (var field in Named<StackLayout> (profile, "UserProfileFields").Children.OfType<TextEntryView> ().Take (2))
					field.SetValue ("New");
			});
			Tap (Named<BadgedStateButton> (profile, "SubmitButton"));
			// Sign-up is finished when the user is signed in and the profile page has left the
			// top.
			_s.WaitFor (() => _s.SignedIn && !(_s.Top is ProfilePage), "the new member signed in");
			Assert.Equal ("New", _s.Server.Users.Single (u => u.Email == email).Profile ["firstname"]);
		}

		[Fact]
		public void TheMemberSavesAProfileFieldAndANotificationSetting ()
		{
			_s.SignIn ();
			var list = _s.OpenMoreMenu ();
			var rows = Forms.Invoke (() => list.ItemsSource.Cast<ActionCellModel> ().ToList ());

			// Single throws unless exactly one notification row is for e-mail.
			var email = rows.Single (r => r.ActionType == ActionType.AdjustSetting && r.NotificationType == Domain.DTO.User.V2.NotificationType.Email);
			Forms.Invoke (() => {
				// The switch is built in a new cell from the list's template selector and bound to
				// the e-mail row. Toggling it must save the setting, which the wait below checks
				// on the server.
				var cell = (ViewCell)((DataTemplateSelector)list.ItemTemplate).SelectTemplate (email, list).CreateContent ();
				cell.BindingContext = email;
				cell.View.FindByName<Switch> ("ActionSwitch").IsToggled = false;
			});
			_s.WaitFor (() => !_member.Settings ["Email"].On, "the e-mail setting saved");

			// An invalid value is kept, and shown with its error when the page opens again.
			foreach (var value in new [] { "!!", "1000 AA" }) {
				// In the first pass "!!" is saved and the page closes. In the second pass the page
				// reopens with that invalid value and its error, which the alert check after the
				// loop expects, and then "1000 AA" replaces it.
				Forms.Invoke (() => list.SelectedItem = rows.Single (r => r.Target == "EditProfilePage"));
				var edit = _s.WaitForTop<EditProfilePage> ();
				var postal = default (TextEntryView);
				// The field is assigned inside the condition, so WaitFor retries until the postal
				// code field exists and then keeps it for the next step.
				_s.WaitFor (() => (postal = Named<StackLayout> (edit, "UserProfileFields").Children.OfType<TextEntryView> ().FirstOrDefault (f => f.ProfileField.AttributeName == "PostalCode")) != null, "the postal code field");
				Forms.Invoke (() => postal.SetValue (value));
				Tap (Named<BadgedStateButton> (edit, "SubmitButton"));
				// Waits for both the server value and the page closing, so the next pass opens a
				// fresh edit page.
				_s.WaitFor (() => _member.Profile ["PostalCode"] == value && !(_s.Top is EditProfilePage), "the postal code saved");
			}
			Assert.Contains (_s.Alerts, a => a.EndsWith ("- Enter a valid postal code"));
		}
	}
}
