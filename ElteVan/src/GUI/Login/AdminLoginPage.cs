/*
 * Admin sign-in page that clears stored tokens whenever it appears and turns a login response
 * string into either a stored admin session or an alert. On the main thread the response is parsed
 * and, if successful, its access level is checked against a comma-separated list of allowed
 * levels. Only a match sets the admin login type, stores the tokens and dismisses the page through
 * its presenter.
 */
using System;
using Xamarin.Forms;
using Newtonsoft.Json;

using Autofac;

using ElteVan.GUI.Services.Contracts;
using ElteVan.GUI.Models;
using ElteVan.GUI.Views;
using ElteVan.Domain;
using ElteVan.Domain.DTO.Core;
using ElteVan.Domain.Services.Implementations.V2.Response;


namespace ElteVan.GUI.Login
{
	public class AdminLoginPage : LoginPage
	{
		#region Constructor
		public AdminLoginPage() : base()
		{
		
		}

		#endregion

		protected override void OnAppearing()
		{
			base.OnAppearing();
			// Runs on every appearance, after the base handling, so any tokens the auth service
			// holds are dropped before a new attempt.
			App.Container.Resolve<IAuthService>().DestroyTokens();
		}

		protected override void LoginAttempt(string str)
		{
			Device.BeginInvokeOnMainThread(() =>
				{
					App.LoggerService.WriteMessage("Admin login response received.");
					var response = JsonConvert.DeserializeObject<AdminAuthResponse>(str);
					if (response.Successful)
					{
						// Each entry is used as a bit mask against AccessLevel: with entries "1,4"
						// and AccessLevel 6 (binary 110), 6 & 1 is 0 and fails, while 6 & 4 is 4
						// and matches. Entries that do not parse as uint are skipped.
						var accessLevels = AppStrings.GetString(ElteVan.Domain.Constants.AllowedAccessLevels).Split(new string[]{","}, System.StringSplitOptions.None);
						foreach (string accessLevel in accessLevels)
						{
							uint result;
							if (uint.TryParse(accessLevel, out result) && ((response.AccessLevel & result) != 0))
							{
								var authService = App.Container.Resolve<IAuthService>();
								authService.LoginType = LoginType.Admin;
								authService.SetTokens(response);

								// Returning on the first match stores the tokens only once, and it
								// skips the permission alert below.
								this.PresentingPage.DismissModalPage();
								return;
							}
						}
						// dismiss so we show error.
						ActivityView.DismissActivityView(() => { 
							App.AlertPresenter.DisplayAlert("Unable to login", "You don't have the required permissions to use this app. Please contact your program administrator to request permission.", ElteVan.Mobile.Localization.AppResources.Ok);
						});
					}
					else
					{
						// An unsuccessful response shows the server's message with its code in
						// brackets, for example "Bad password [401]".
						App.AlertPresenter.DisplayAlert("Unable to login", response.ErrorMessage + " [" + response.ErrorCode + "]", ElteVan.Mobile.Localization.AppResources.Ok);
					}
				});
		}

		protected override void HandleErrorResponse(DomainResponse errorResponse)
		{
			App.AlertPresenter.DisplayAlert("Unable to login", errorResponse.Message, ElteVan.Mobile.Localization.AppResources.Ok);
		}
	}
}
