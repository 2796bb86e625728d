/*
 * Drives the staff app in-process through the shared AppSession. Each test's constructor points
 * AppStrings at the staff strings file and builds a fresh app, and Dispose clears the override so
 * later classes get the member app again. SignIn opens the staff login from the beacon list's
 * overlay button and submits the form. ServerBeacon reads one field of a beacon straight from the
 * server state, holding the state's lock. One test checks that a staff account without beacon
 * access stays signed out and gets an alert; the other edits a beacon's message and location and
 * checks what the server keeps.
 */
using System;
using System.Linq;
using ElteVan.BeaconManager.Location;
using ElteVan.BeaconManager.Message;
using ElteVan.GUI.Layouts;
using ElteVan.GUI.Login;
using ElteVan.GUI.Profile.FormViews;
using ElteVan.GUI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xunit;

namespace ElteVan.Tests
{
	/// <summary>
	/// The staff app (AdminAppStrings.json laid over AppStrings.json) against the stand-in server.
	/// </summary>
	[Collection (ServerCollection.Name)]
	public class BeaconManagerTests : IDisposable
	{
		readonly AppSession _session;

		public BeaconManagerTests (AppSession session)
		{
			_session = session;
			// Set before NewApp, so the staff strings are already in place when the new app is
			// built and shown.
			AppStrings.OverrideFile = "AdminAppStrings.json";
			session.NewApp ();
		}

		public void Dispose () => AppStrings.OverrideFile = null;

		/// <summary>
		/// Looked up afresh from the host's first page on each use, so it always follows the app
		/// NewApp built last.
		/// </summary>
		BeaconListLayout Layout => AppSession.Find<BeaconListLayout> ((Page)_session.Host.AllPages.First ());

		void SignIn (string email, string password)
		{
			// While signed out the list shows an overlay. Its button opens the staff login, and
			// WaitForLogin returns only once the form's HTML has loaded.
			Assert.True (Layout.ShowOverlay);
			Forms.Invoke (() => Layout.Overlay.GetButton ().ClickedHandler ());
			Assert.IsType<AdminLoginPage> (_session.WaitForLogin ());
			_session.SubmitLogin (email, password);
		}

		/// <summary>
		/// A null field value comes back as null instead of throwing. An unknown ID makes First
		/// throw.
		/// </summary>
		string ServerBeacon (string id, string key)
		{
			lock (_session.Server)
				return _session.Server.Beacons.First (b => (string)b ["ID"] == id) [key]?.ToString ();
		}

		[Fact]
		public void AStaffMemberWithoutBeaconAccessIsRefused ()
		{
			SignIn ("clerk@eltevan.test", "Clerk123");

			// WaitIdle lets the refused sign-in's reply be handled first: the user is left on the
			// login page, with the overlay still up.
			Assert.True (Forms.WaitIdle ());
			Assert.False (_session.SignedIn);
			Assert.IsType<AdminLoginPage> (_session.Top);
			Assert.True (Layout.ShowOverlay);
			Assert.Contains (_session.Alerts, a => a.StartsWith ("Unable to login|You don't have the required permissions"));
		}

		[Fact]
		public void StaffSetAMessageOfAtMost140CharactersAndALocation ()
		{
			SignIn ("staff@eltevan.test", "Staff123");
			_session.WaitFor (() => !Layout.ShowOverlay && !(_session.Top is AdminLoginPage), "the beacon list");
			// Choosing the second segment and running the search fills the list, and the wait
			// expects exactly four beacons.
			Forms.Invoke (() => Layout.Selector.SelectedSegment = Layout.Selector.Segments [1]);
			Forms.Invoke (() => Layout.BeaconSearchBar.SearchCommand.Execute (null));
			_session.WaitFor (() => Layout.List.ModelContent.Count == 4, "the business's beacons");

			var beacon = Layout.List.ModelContent.First (b => b.BeaconId == "bcn-zuid-door");
			var messagePage = Forms.Invoke (() => new SetBeaconMessagePage { Beacon = beacon });
			Forms.Invoke (() => _session.Host.PresentPage (messagePage));
			// The editor opens holding the message the server has for that beacon.
			Assert.Equal ("Welcome to ElteVan Zuid!", AppSession.Find<Editor> (messagePage).Text);
			var save = AppSession.Find<BadgedStateTextButton> (messagePage);

			// 141 characters is one over the limit, so the save is refused with an alert and the
			// server's message stays as it was.
			Forms.Invoke (() => AppSession.Find<Editor> (messagePage).Text = new string ('x', 141));
			Forms.Invoke (() => save.ClickedHandler ());
			_session.WaitFor (() => _session.Alerts.Any (a => a.StartsWith ("UNABLE TO SAVE")), "the refusal of 141 characters");
			Assert.Equal ("Welcome to ElteVan Zuid!", ServerBeacon ("bcn-zuid-door", "Message"));

			Forms.Invoke (() => AppSession.Find<Editor> (messagePage).Text = "Two coffees for one today.");
			Forms.Invoke (() => save.ClickedHandler ());
			// A valid save both updates the server and dismisses the message page.
			_session.WaitFor (() => ServerBeacon ("bcn-zuid-door", "Message") == "Two coffees for one today." && _session.Top != messagePage, "the saved message");

			var locationPage = Forms.Invoke (() => new SetBeaconLocationPage { Beacon = beacon });
			Forms.Invoke (() => _session.Host.PresentPage (locationPage));
			Forms.Invoke (() => AppSession.Find<TextEntryView> (locationPage).SetValue ("Zuid terrace"));
			// Moving the map also sets the position that is saved. The centre at 52.35 comes back
			// as the server's latitude, to six places, parsed with the invariant culture so the
			// machine's culture plays no part.
			Forms.Invoke (() => AppSession.Find<Map> (locationPage).MoveToRegion (MapSpan.FromCenterAndRadius (new Position (52.35, 4.88), new Distance (500))));
			Forms.Invoke (() => AppSession.Find<BadgedStateTextButton> (locationPage).ClickedHandler ());
			_session.WaitFor (() => ServerBeacon ("bcn-zuid-door", "Name") == "Zuid terrace", "the saved location");
			Assert.Equal (52.35, double.Parse (ServerBeacon ("bcn-zuid-door", "Latitude"), System.Globalization.CultureInfo.InvariantCulture), 6);
			// The list reloads after the save, so the new name shows up in it as well.
			_session.WaitFor (() => Layout.List.ModelContent.Any (b => b.Name == "Zuid terrace"), "the list refreshed");
		}
	}
}
