/*
 * Maps each page key to a constructor delegate, so each lookup creates a fresh page instead of
 * handing back a shared one. GetViewWithType only looks up the key and runs the delegate. The
 * result is typed object because the pages share no common contract here.
 */
using System;
using System.Collections.Generic;
using ElteVan.Domain;
using ElteVan.GUI.Views;

namespace ElteVan
{
	/// <summary>
	/// Builds a new page for a page key (Domain.PageBindingKeys); callers cast the result to the
	/// contract they need. An unknown key gives null.
	/// </summary>
	public static class ViewFactory
	{
		/// <summary>
		/// The table is built once, when the type is first used. Its keys use the default
		/// case-sensitive comparison. A duplicate key would make the initializer's Add throw and
		/// the type would fail to load. The reward history entry uses a literal key, so callers
		/// must pass exactly that text.
		/// </summary>
		static readonly Dictionary<string, Func<object>> _views = new Dictionary<string, Func<object>>
		{
			{ PageBindingKeys.MorePage, () => new Template.Feature.Menu.MorePage() },
			{ PageBindingKeys.ProfilePage, () => new Template.Feature.Profile.ProfilePage() },
			{ PageBindingKeys.EditProfilePage, () => new Template.Feature.Profile.EditProfilePage() },
			{ PageBindingKeys.StorePage, () => new Template.Feature.BasicStore.StorePage() },
			{ PageBindingKeys.StoreCategoryPage, () => new Template.Feature.BasicStore.StoreCategoryPage() },
			{ PageBindingKeys.PurchasePage, () => new Template.Feature.Purchase.PurchasePage() },
			{ PageBindingKeys.RedeemPage, () => new Template.Feature.Redeem.RedeemPage() },
			{ PageBindingKeys.PointConfirmationPage, () => new Template.Feature.RewardConfirmation.PointConfirmationPage() },
			{ "RewardHistoryPage", () => new Template.Feature.RewardHistory.RewardHistoryPage() },
			{ PageBindingKeys.WebPage, () => new PushNotificationWebModalPage() },
			{ PageBindingKeys.LoginPage, () => App.StaffApp ? new GUI.Login.AdminLoginPage() : new GUI.Login.LoginPage() },
			{ PageBindingKeys.ForgotLoginPage, () => new GUI.Login.ForgotLoginPage() },
			{ PageBindingKeys.ActivityPage, () => new Template.Feature.Activity.ActivityPage() },
			{ PageBindingKeys.EventsPage, () => new Template.Feature.Events.EventsPage() },
			{ PageBindingKeys.EventDetailPage, () => new Template.Feature.Events.HTMLEventDetailPage() },
			{ PageBindingKeys.MessagesPage, () => new Template.Feature.Inbox.MessagesPage() },
			{ PageBindingKeys.MessageDetailPage, () => new Template.Feature.Inbox.HTMLMessageDetailPage() },
			{ PageBindingKeys.KeywordPage, () => new Template.Feature.Keyword.KeywordPage() },
			{ PageBindingKeys.Scanner, () => new Template.Feature.Scanner.ScannerPage() },
			{ PageBindingKeys.LocationPage, () => new Template.Feature.Locations.LocationGroupPage() },
			{ PageBindingKeys.LocationDetailPage, () => new Template.Feature.Locations.LocationDetailPage() },
			{ PageBindingKeys.WaysToEarnPage, () => new Template.Feature.WaysToEarn.WaysToEarnPage() },
			{ PageBindingKeys.WaysToEarnModalPage, () => new Template.Feature.WaysToEarn.WaysToEarnModalPage() },
		};

		public static object GetViewWithType(string key)
		{
			Func<object> create;
			// The null check is needed because TryGetValue throws on a null key. App.StaffApp in
			// the login entry is read at each creation, not when the table is built.
			return key != null && _views.TryGetValue(key, out create) ? create() : null;
		}
	}
}
