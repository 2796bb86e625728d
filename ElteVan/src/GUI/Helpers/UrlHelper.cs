/*
 * Fills placeholder tokens in web addresses with business, program, user, device and theme color
 * values, then opens the result in the device's external handler or in an in-app sandbox web view.
 * It also turns deep links whose query names a page into push navigation actions. The launch
 * methods resolve tokens first unless told not to, while UrlRequiresAuthedUser needs the untouched
 * tokenized string.
 */
using Autofac;
using ElteVan.Domain;
using ElteVan.Domain.DTO.Business.V2;
using ElteVan.Domain.Services.Contracts.V2;
using ElteVan.GUI.Contracts;
using ElteVan.GUI.Models;
using ElteVan.GUI.Services.Contracts;
using ElteVan.Mobile.Localization;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace ElteVan.GUI.Helpers
{
	public static class UrlHelper
	{
		public static string ReplaceTokensInUrl(string tokenizedURL)
		{
			var persistService = App.Container.Resolve<IPersistService>();

			bool programIsSet;

			var businessId = AppStrings.GetString(Constants.BusinessID);
			var programId = persistService.GetValue<string>(Constants.ProgramID, out programIsSet);
			var retailerAppDeviceID = App.RetailerAppDeviceID;

			var userHasCredentials = App.Container.Resolve<IUserAccountServiceV2>().UserHasCredentials();
			var userId = App.Container.Resolve<IAuthService>().UserID;
			var accessToken = App.Container.Resolve<IAuthService>().AccessToken;

			// Business and program tokens stay in place when their value is null, but the user ID
			// and access token are always replaced, by empty text if the user lacks credentials.
			if (businessId != null) tokenizedURL = tokenizedURL.Replace(UrlTokens.BusinessToken, businessId);
			if (programId != null) tokenizedURL = tokenizedURL.Replace(UrlTokens.ProgramToken, programId);
			if (userHasCredentials && userId != null) tokenizedURL = tokenizedURL.Replace(UrlTokens.UserIDToken, userId);
			else tokenizedURL = tokenizedURL.Replace(UrlTokens.UserIDToken, string.Empty);
			if (userHasCredentials && accessToken != null) tokenizedURL = tokenizedURL.Replace(UrlTokens.AccessToken, accessToken);
			else tokenizedURL = tokenizedURL.Replace(UrlTokens.AccessToken, string.Empty);

			tokenizedURL = tokenizedURL.Replace(UrlTokens.RetailerAppDeviceID, retailerAppDeviceID);

			// Color tokens get six lowercase hex digits with no leading #, so a template must
			// supply any # itself.
			var colorString = GetColorString(AppStylesheet.ColorFromKey("DefaultBackgroundColor"));
			tokenizedURL = tokenizedURL.Replace(UrlTokens.BackgroundColor, colorString);

			colorString = GetColorString(AppStylesheet.ColorFromKey("DarkFontColor"));
			tokenizedURL = tokenizedURL.Replace(UrlTokens.TextColor, colorString);

			colorString = GetColorString(AppStylesheet.ColorFromKey("PrimaryAccentColor"));
			tokenizedURL = tokenizedURL.Replace(UrlTokens.AccentColor, colorString);

			colorString = GetColorString(AppStylesheet.ColorFromKey("LightFontColor"));
			tokenizedURL = tokenizedURL.Replace(UrlTokens.AccentTextColor, colorString);

			return tokenizedURL;
		}

		/// <summary>
		/// Scales each 0–1 channel to 0–255 as two lowercase hex digits and ignores alpha: R=1,
		/// G=0.5, B=0 gives ff, 80 (127.5 rounds to 128) and 00, so the result is ff8000.
		/// </summary>
		public static string GetColorString(Color color)
		{
			var red = ((int)Math.Round(color.R * 255)).ToString("x2");
			var green = ((int)Math.Round(color.G * 255)).ToString("x2");
			var blue = ((int)Math.Round(color.B * 255)).ToString("x2");

			return red + green + blue;
		}

		/// <summary>
		/// Returns true only when the link is absolute, has a query naming a known page category,
		/// and a push navigation action has been handed to App.PushActionResponder.
		/// </summary>
		public static bool HandleDeepLink(string urlString)
		{
			if (string.IsNullOrEmpty(urlString)) return false;
			// The Uri constructor below takes absolute strings only, so relative links are
			// rejected here.
			if (!Uri.IsWellFormedUriString(urlString, UriKind.Absolute)) return false;
			var uri = new Uri(urlString);
			var query = uri.Query;

			if (string.IsNullOrEmpty(query)) return false;

			// Each pair must split into exactly two non-empty parts: with ?A=1&b=2&c=&d, a maps to
			// 1 and b to 2, while c and d are dropped. Keys and values are lowercased, and a
			// repeated key keeps its last value.
			query = query.Trim('?');
			var parameters = new Dictionary<string, string>();
			var paramArray = query.Split(new[] { "&" }, StringSplitOptions.RemoveEmptyEntries);
			foreach (var parmeter in paramArray)
			{
				var paramSplit = parmeter.Split(new[] { "=" }, StringSplitOptions.RemoveEmptyEntries);
				if (paramSplit.Length == 2)
				{
					parameters[paramSplit[0].ToLower()] = paramSplit[1].ToLower();
				}
			}

			if (parameters.ContainsKey(DeepLinkKeys.ViewPage.ToLower()))
			{
				var pageCategory = ExtractPageCategory(parameters);
				var identifier = ExtractIdentifier(parameters);
				if (pageCategory.HasValue)
				{
					var pushNav = new PushNavigationAction
					{
						Navigation = pageCategory.Value,
						Identifier = identifier
					};
					App.PushActionResponder.ProcessPushAction(pushNav, false, false);
					return true;
				}
			}
			return false;
		}

		private static PageCategory? ExtractPageCategory(Dictionary<string, string> parameters)
		{
			string pageType = null;
			if (parameters.TryGetValue(DeepLinkKeys.ViewPage.ToLower(), out pageType))
			{
				var maybeCategory = MapPageTypeToCategory(pageType);
				if (maybeCategory.HasValue)
				{
					return maybeCategory.Value;
				}
			}
			return null;
		}

		private static string ExtractIdentifier(Dictionary<string, string> parameters)
		{
			string identifier;
			if (parameters.TryGetValue(DeepLinkKeys.Identifier.ToLower(), out identifier))
			{
				return identifier;
			}
			return null;
		}

		/// <summary>
		/// Compares case-insensitively because the value was lowercased during parsing; anything
		/// that matches none of the five page keys yields null.
		/// </summary>
		private static PageCategory? MapPageTypeToCategory(string pageType)
		{
			if (string.Equals(pageType, PageBindingKeys.StorePage, StringComparison.CurrentCultureIgnoreCase))
			{
				return PageCategory.Reward;
			}
			if (string.Equals(pageType, PageBindingKeys.MessagesPage, StringComparison.CurrentCultureIgnoreCase))
			{
				return PageCategory.Message;
			}
			if (string.Equals(pageType, PageBindingKeys.EventsPage, StringComparison.CurrentCultureIgnoreCase))
			{
				return PageCategory.Event;
			}
			if (string.Equals(pageType, PageBindingKeys.WebPage, StringComparison.CurrentCultureIgnoreCase))
			{
				return PageCategory.WebPage;
			}
			if (string.Equals(pageType, PageBindingKeys.LocationPage, StringComparison.CurrentCultureIgnoreCase))
			{
				return PageCategory.Location;
			}
			return null;
		}

		/// <summary>
		/// Opens url with the device's handler on the main thread; when it cannot be opened, an
		/// alert is shown only if both errorTitle and errorMessage are non-empty.
		/// </summary>
		public static void LaunchExternalUrl(
			string url,
			string errorTitle = null,
			string errorMessage = null,
			string errorAction = null,
			string errorUrl = null,
			bool resolveTokens = true
		)
		{
			if (resolveTokens) url = ReplaceTokensInUrl(url);

			Action showAlert = async () =>
			{
				if (!string.IsNullOrEmpty(errorTitle) && !string.IsNullOrEmpty(errorMessage))
				{
					AlertResult actionChoice = AlertResult.Cancel;

					// Without both an action label and a fallback URL, the alert has only a Close
					// button; otherwise choosing anything but Cancel launches errorUrl with
					// default arguments, so its tokens are resolved and it shows no alert of its
					// own.
					if (string.IsNullOrEmpty(errorAction) || string.IsNullOrEmpty(errorUrl))
					{
						actionChoice = await App.AlertPresenter.DisplayAlert(errorTitle, errorMessage, AppResources.Close);
					}
					else
					{
						actionChoice = await App.AlertPresenter.DisplayAlert(errorTitle, errorMessage, AppResources.Cancel, errorAction);
						if (actionChoice != AlertResult.Cancel) LaunchExternalUrl(errorUrl);
					}
				}
			};
			Device.BeginInvokeOnMainThread(() =>
			{
				try
				{
					// An invalid or relative url makes the Uri constructor throw, which lands in
					// the catch below and shows the alert.
					var uri = new Uri(url);
					Device.OpenUri(uri);

					// there are some device combinations that tell you they opened a URL, 
					// even if they're not. this is a desperate attempt to double-check.
					// we wait 1 second before checking to make sure that the app left us 
					// in the background (opening what seems to be the native browser).
					// if the URL was not open, we fall back to our prompt.
					Device.OnPlatform(iOS: () =>
					{
						// Returning false makes the timer fire just once; the state is read on the
						// main thread, and an app still Active after a second is treated as a
						// failed open.
						Device.StartTimer(TimeSpan.FromSeconds(1), () =>
						{
							Device.BeginInvokeOnMainThread(() =>
							{
								var state = App.Container.Resolve<IApplicationState>().State;
								if (state == Contracts.ApplicationStatus.Active)
								{
									App.LoggerService.WriteMessage("UNABLE TO OPEN URL");
									showAlert();
								}
								else
								{
									App.LoggerService.WriteMessage("SUCCESSFULLY OPENED URL");
								}
							});
							return false;
						});
					});
				}
				catch (Exception e)
				{
					App.LoggerService.WriteMessage(e.Message);
					App.LoggerService.WriteMessage("UNABLE TO OPEN URL");
					showAlert();
				}
			});
		}
		/// <summary>
		/// Resolves tokens and, only for a non-empty absolute URL, presents it in the sandbox web
		/// view; anything else is silently ignored.
		/// </summary>
		public static void LaunchUrlInSandbox(string url, bool resolveTokens = true)
		{
			if (resolveTokens) url = ReplaceTokensInUrl(url);

			if (!string.IsNullOrEmpty(url) && Uri.IsWellFormedUriString(url, UriKind.Absolute))
				App.Container.Resolve<ISandboxWebViewService>().PresentUrl(url);
		}

		/// <summary>
		/// Looks for the raw user ID or access token placeholders, so it must be given the URL
		/// before ReplaceTokensInUrl removes them.
		/// </summary>
		public static bool UrlRequiresAuthedUser(string url)
		{
			if (!string.IsNullOrEmpty(url))
			{
				if (url.Contains(UrlTokens.AccessToken) || url.Contains(UrlTokens.UserIDToken))
				{
					return true;
				}
			}
			return false;
		}
	}

	public static class UrlTokens
	{
		public static string BusinessToken = "#BUSINESSID#";
		public static string ProgramToken = "#PROGRAMID#";
		public static string UserIDToken = "#USERID#";
		public static string AccessToken = "#ACCESSTOKEN#";
		public static string BackgroundColor = "#BGCOLOR#";
		public static string TextColor = "#TEXTCOLOR#";
		public static string AccentColor = "#ACCENTCOLOR#";
		public static string AccentTextColor = "#ACCENTTEXTCOLOR#";
		public static string RetailerAppDeviceID = "#RETAILERAPPDEVICEID#";
	}
}
