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
		static readonly Dictionary<string, Func<object>> _views = new Dictionary<string, Func<object>>
		{
			{ PageBindingKeys.WebPage, () => new PushNotificationWebModalPage() },
			{ PageBindingKeys.LoginPage, () => App.StaffApp ? new GUI.Login.AdminLoginPage() : new GUI.Login.LoginPage() },
			{ PageBindingKeys.ForgotLoginPage, () => new GUI.Login.ForgotLoginPage() },
		};

		public static object GetViewWithType(string key)
		{
			Func<object> create;
			return key != null && _views.TryGetValue(key, out create) ? create() : null;
		}
	}
}
