/*
 * UI tests that drive a signed-in app session against an in-process server and check both
 * on-screen text and server state. The constructor snapshots the member's points, activities,
 * inbox and the server's used-code sets under the server lock, then signs in. Dispose puts those
 * values back, so every test starts from the same balance and messages. The helpers read, select
 * and render list rows on the UI thread through Forms.Invoke, and the tests poll with WaitFor and
 * WaitForTop because server replies arrive asynchronously.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using ElteVan.GUI.Models;
using ElteVan.GUI.Views;
using ElteVan.Stubs.Server;
using ElteVan.Template.Feature.Activity;
using ElteVan.Template.Feature.Events;
using ElteVan.Template.Feature.Inbox;
using ElteVan.Template.Feature.Keyword;
using ElteVan.Template.Feature.Locations;
using ElteVan.Template.Feature.RewardConfirmation;
using ElteVan.Template.Feature.Scanner;
using ElteVan.Template.Module.BasicPointCounter;
using Xamarin.Forms;
using Xunit;
using ZXing;

namespace ElteVan.Tests
{
	/// <summary>
	/// Keyword, scanner, activity, inbox, locations and events, opened from the home of a signed-in
	/// member as the app joins them with the stand-in server. The member's server state is put back after each test.
	/// </summary>
	[Collection (ServerCollection.Name)]
	public class FeatureTests : IDisposable
	{
		readonly AppSession _s;
		readonly User _member;
		/// <summary>
		/// Holds available points, total points, a copy of the activities list and deep clones of
		/// the inbox messages. The clones matter because opening a message sets DateRead on the
		/// live JsonObject, and a plain list copy would keep that change.
		/// </summary>
		readonly (int, int, List<JsonObject>, List<JsonObject>) _saved;
		/// <summary>
		/// Each code's set is copied to an array, so codes the test marks as used never reach the
		/// snapshot.
		/// </summary>
		readonly Dictionary<string, string []> _codeUse;

		public FeatureTests (AppSession session)
		{
			_s = session;
			session.NewApp ();
			lock (session.Server) {
				// First throws if no user has the session's email, which fails the test before any
				// state is saved.
				_member = session.Server.Users.First (u => u.Email == AppSession.Email);
				_saved = (_member.AvailablePoints, _member.TotalPoints, _member.Activities.ToList (), _member.Inbox.Select (m => (JsonObject)m.DeepClone ()).ToList ());
				_codeUse = session.Server.CodeUse.ToDictionary (c => c.Key, c => c.Value.ToArray ());
			}
			_s.SignIn ();
		}

		public void Dispose ()
		{
			// The locations test turns location on, and this static flag would otherwise carry
			// over to later tests.
			TestApp.LocationOn = false;
			lock (_s.Server) {
				(_member.AvailablePoints, _member.TotalPoints, _member.Activities, _member.Inbox) = _saved;
				// IntersectWith only removes codes added during the test, such as EV-1001 after a
				// scan. Every key must already be in the snapshot, or the indexer throws
				// KeyNotFoundException.
				foreach (var use in _s.Server.CodeUse)
					use.Value.IntersectWith (_codeUse [use.Key]);
			}
		}

		/// <summary>
		/// Read under the server lock because request handling updates the balance.
		/// </summary>
		int Points { get { lock (_s.Server) return _member.AvailablePoints; } }

		/// <summary>Taps the home tile of that model type and waits for its page.</summary>
		T Open<T, TModel> () where T : class
		{
			_s.TapTile<TModel> ();
			return _s.WaitForTop<T> ();
		}

		/// <summary>
		/// Uses the first ListView in the page and casts ItemsSource to the non-generic
		/// IEnumerable, so rows of any type come back as a list copied on the UI thread.
		/// </summary>
		List<object> Rows (Element page) => Forms.Invoke (() => ((System.Collections.IEnumerable)page.Descendants ().OfType<ListView> ().First ().ItemsSource).Cast<object> ().ToList ());

		/// <summary>
		/// Setting SelectedItem runs the page's selection handling, just as a tap would.
		/// </summary>
		void Select (Element page, object row) => Forms.Invoke (() => page.Descendants ().OfType<ListView> ().First ().SelectedItem = row);

		/// <summary>
		/// Keeps only visible, non-blank labels, in tree order, so assertions can index by
		/// position.
		/// </summary>
		static List<string> Texts (Element root) => Forms.Invoke (() => root.Descendants ().OfType<Label> ().Where (l => l.IsVisible && !string.IsNullOrWhiteSpace (l.Text)).Select (l => l.Text).ToList ());

		/// <summary>Texts of one row as its item template shows it.</summary>
		static List<string> Cell (ListView list, object row) => Forms.Invoke (() => {
			// A fresh cell is built from the template and bound to the row, so the texts don't
			// depend on which cells the ListView has realised.
			var cell = (Cell)list.ItemTemplate.CreateContent ();
			cell.BindingContext = row;
			return Texts (cell);
		});

		[Fact]
		public void KeywordAddsTheServersPointsAndShowsTheConfirmation ()
		{
			var page = Open<KeywordPage, KeywordHomeCellModel> ();
			// The first press is made with an empty entry and must leave the keyword page on top.
			var done = AppSession.Named<BadgedStateButton> (page, "SubmitButton");
			Forms.Invoke (() => done.ClickedHandler ());
			Assert.True (Forms.WaitIdle ());
			Assert.Same (page, _s.Top);

			Forms.Invoke (() => AppSession.Named<GUI.Profile.FormViews.TextEntryView> (page, "KeywordEntry").SetValue ("welcome"));
			Forms.Invoke (() => done.ClickedHandler ());
			_s.WaitForTop<PointConfirmationPage> ();
			// Alerts entries are the title and message joined by "|".
			_s.WaitFor (() => _s.Alerts.Contains ("Keyword Received|Welcome to ElteVan Rewards! You earned 50 points."), "the keyword's message");
			// The server's message says 50 points were earned, so the balance goes from 500 to
			// 550.
			Assert.Equal (550, Points);
		}

		[Fact]
		public void ScannedCodeAddsItsPointsAndAUsedCodeShowsTheServersMessage ()
		{
			// Each scan opens the scanner from the home tile again and raises a QR result straight
			// on the camera view. RaiseScanResult must report that the result was handled.
			Action<string> scan = code => {
				var page = Open<ScannerPage, ScanHomeCellModel> ();
				var camera = AppSession.Named<ScannerView> (page, "ScannerView").ZXScannerView;
				Assert.True (Forms.Invoke (() => camera.RaiseScanResult (new Result (code, null, null, BarcodeFormat.QR_CODE))));
			};
			scan ("EV-1001");
			_s.WaitForTop<PointConfirmationPage> ();
			// EV-1001 raises the balance from 500 to 600.
			Assert.Equal (600, Points);
			// The confirmation is modal and has to be dismissed before the home tile can be tapped
			// again.
			Forms.Invoke (() => _s.Host.DismissModalPage ());

			scan ("EV-0999");
			_s.WaitFor (() => _s.Alerts.Contains ("Scan Not Accepted|This code has already been scanned."), "the server's message");
			// A rejected code opens no confirmation page, and the balance stays at 600.
			Assert.False (_s.Host.IsPresentingModalPage ());
			Assert.Equal (600, Points);
		}

		[Fact]
		public void ActivityListShowsTheEarlierPointAward ()
		{
			lock (_s.Server)
				_s.Server.AddPoints (_member, 25, "Summer keyword", 0);
			// The point counter module on the home page opens the activity list.
			var counter = AppSession.Named<BadgedStateButton> (AppSession.Find<BasicPointCounter> (_s.Home), "Button");
			Forms.Invoke (() => counter.ClickedHandler ());
			var page = _s.WaitForTop<ActivityPage> ();
			// Two rows are expected, so the award made above shows as the first row, and Skip(1)
			// drops that row's first label.
			_s.WaitFor (() => Rows (page).Count == 2, "the member's activity");
			Assert.Equal (new [] { "Summer keyword", "+25" }, Cell (AppSession.Find<ActivityListView> (page), Rows (page) [0]).Skip (1));
		}

		[Fact]
		public void InboxMarksUnreadMessagesAndAMessageIsReadAndDeleted ()
		{
			var inbox = Open<MessagesPage, MessageHomeCellModel> ();
			_s.WaitFor (() => Rows (inbox).Count == 4, "the member's four messages");
			var messages = Rows (inbox).Cast<Domain.DTO.Business.V2.Message> ().ToList ();
			// The first two messages are unread.
			Assert.Equal (new [] { true, true, false, false }, messages.Select (m => m.UnreadFlag));
			Assert.Contains ("New roasts are in", Cell (AppSession.Find<MessagesListView> (inbox), messages [1]));

			Select (inbox, messages [1]);
			var detail = _s.WaitForTop<HTMLMessageDetailPage> ();
			_s.WaitFor (() => (AppSession.WebView (detail).Html ?? "").Contains ("Three new roasts"), "the message page");
			// Opening the detail page must set DateRead on the server's copy of the message.
			lock (_s.Server)
				Assert.NotNull (_member.Inbox.First (m => (string)m ["ID"] == messages [1].ID) ["DateRead"]);

			Forms.Invoke (() => ((NavigationButton)detail.RightItem).ClickedHandler ());
			// The delete button asks for confirmation first, and the test waits until the inbox is
			// back on top with three rows.
			_s.WaitFor (() => _s.Top == inbox && Rows (inbox).Count == 3, "the inbox without the message");
			Assert.Contains ("Delete Message|Are you sure you want to delete this message?", _s.Alerts);
			lock (_s.Server)
				Assert.DoesNotContain (_member.Inbox, m => (string)m ["ID"] == messages [1].ID);
		}

		[Fact]
		public void LocationsAreListedByDistanceAndOneOpensWithHoursAndDirections ()
		{
			// Location is needed for the distance labels, and Dispose turns it off again.
			TestApp.LocationOn = true;
			var page = Open<LocationGroupPage, LocationHomeCellModel> ();
			_s.WaitFor (() => Rows (page).Count == 3, "the three locations");
			var list = AppSession.Find<LocationListView> (page);
			// A row shows its group, name and distance, with the nearest location first.
			Assert.Equal (new [] { "STORES", "ELTEVAN CENTRUM", "0.5 KM AWAY" }, Cell (list, Rows (page) [0]));
			Assert.Equal ("ELTEVAN CAFÉ HAARLEM", Cell (list, Rows (page) [2]) [1]);

			Select (page, Rows (page) [0]);
			var detail = _s.WaitForTop<LocationDetailPage> ();
			var texts = Texts (detail);
			Assert.Contains ("+31 20 555 0101", texts);
			Assert.Contains ("09:00 – 21:00", texts);
			// One day view is expected for each day of the week.
			Assert.Equal (7, Forms.Invoke (() => detail.Descendants ().OfType<LocationDayView> ().Count ()));
			Forms.Invoke (() => AppSession.Named<BadgedStateButton> (detail, "DirectionsButton").ClickedHandler ());
			// Directions opens a geo URI with the location's coordinates and name, and the last
			// entry in OpenedUris is checked.
			Assert.Equal ("geo:0,0?q=52.3752,4.896(ElteVan Centrum)", Forms.OpenedUris.Last ().ToString ());
		}

		[Fact]
		public void EventsOfTheMonthAreMarkedOnTheCalendarAndOneOpensWithItsPageAndMap ()
		{
			var page = Open<EventsPage, EventsHomeCellModel> ();
			// A day counts as marked when it shows either the event image or the point image.
			Func<List<DayButton>> marked = () => Forms.Invoke (() => page.Descendants ().OfType<DayButton> ().Where (d => d.EventImage.IsVisible || d.PointImage.IsVisible).ToList ());
			_s.WaitFor (() => marked ().Count > 0, "the month's events");
			// Day 5 holds the tasting, which awards points, so its point image is shown.
			var tasting = marked ().First (d => d.DayNumber == 5);
			Assert.True (tasting.PointImage.IsVisible);

			Forms.Invoke (() => tasting.ClickedHandler ());
			_s.WaitFor (() => Rows (page).Count == 1, "the day's event");
			Assert.Equal ("Coffee tasting", Cell (AppSession.Find<EventsListView> (page), Rows (page) [0]) [0]);

			Select (page, Rows (page) [0]);
			var detail = _s.WaitForTop<HTMLEventDetailPage> ();
			var web = AppSession.Named<HybridWebViewCustom> (detail, "WebView");
			// The web view's height is polled until it matches the 480 that the page reports as
			// its CalculatedHeight.
			_s.WaitFor (() => web.HeightRequest == 480, "the page's CalculatedHeight");
			Assert.Contains ("Taste three new roasts with our baristas.", web.Html);
			Forms.Invoke (() => AppSession.Named<BadgedStateButton> (detail, "DirectionsButton").ClickedHandler ());
			Assert.Equal ("geo:0,0?q=52.3752,4.896(ElteVan Centrum)", Forms.OpenedUris.Last ().ToString ());

			AppSession.Click (web, "More information");
			// The link opens the in-app web page presenter with the absolute event URL.
			Assert.Equal ("http://127.0.0.1:5080/events/tasting", _s.WaitForTop<GUI.Contracts.IWebPagePresenter> ().UrlString);

			// The row always shows its preview line, so an event without a description keeps the row's height.
			var tastingEvent = (Domain.DTO.Business.V2.Event)Rows (page) [0];
			// A new EventCell is bound each time, so its height reflects the event's current
			// fields.
			Func<double> rowHeight = () => Forms.Invoke (() => new EventCell { BindingContext = tastingEvent }.Height);
			var height = rowHeight ();
			tastingEvent.Description = null;
			Assert.Equal (height, rowHeight ());
		}
	}
}
