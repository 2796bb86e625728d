/*
 * Static helpers that show modal prompts through App.AlertPresenter, each with a fixed localized
 * title, body and two button labels, and return the AlertResult the user picked. Only the sign-up
 * prompt acts on the answer itself; it switches to the login page. The other prompts leave all
 * handling to their callers.
 */
using NodaTime;
using System;
using System.Threading.Tasks;
using ElteVan.GUI.Models;
using ElteVan.GUI.Helpers;
using ElteVan.Mobile.Localization;
using ElteVan.Domain;
using ElteVan.GUI.Contracts;

namespace ElteVan.GUI.AlertHandling
{
	public static class AppAlerts
	{
		public static async Task<AlertResult> ShowLoginAlert ()
		{
			var result = await App.AlertPresenter.DisplayAlert (AppResources.SignUp, AppResources.SignUpText, AppResources.NotNow, AppResources.SignUp);
			// Any result other than Cancel counts as accepting sign-up.
			if (result != AlertResult.Cancel) {
				// If the main page is not an IPagePresenter, nothing navigates, but the result is
				// still returned.
				if (Xamarin.Forms.Application.Current.MainPage is IPagePresenter) {
					var presenter = (IPagePresenter)Xamarin.Forms.Application.Current.MainPage;
					// The login page is built in the completion callback, so it is presented only
					// after popping to the root.
					presenter.PopToRoot (true, delegate {
						var page = ViewFactory.GetViewWithType(PageBindingKeys.LoginPage) as IPresentationStyle;
						// Credentials are cleared and the logout message sent only when the
						// factory yields an IPresentationStyle page.
						if (page != null)
						{
							presenter.PresentPage(page);
							LoginHelper.DestroyUserCredentials();
							Xamarin.Forms.MessagingCenter.Send<object>(page, Constants.LogoutMessage);
						}
					});
				}
			}
			return result;
		}
			
		public static async Task<AlertResult> ShowVerifyAccountAlert ()
		{
			return await App.AlertPresenter.DisplayAlert (AppResources.EmailVerificationTitle, AppResources.EmailVerificationBody, AppResources.NotNow, AppResources.SendVerification);
		}

		public static async Task<AlertResult> ShowProfileCompletion ()
		{
			return await App.AlertPresenter.DisplayAlert (AppResources.IncompleteProfileTitle, AppResources.IncompleteProfileBody, AppResources.NotNow, AppResources.EditProfile);
		}

		public static async Task<AlertResult> ShowLinkAccountConfirmation ()
		{
			// Null is passed as the second button label, so only Ok is supplied.
			return await App.AlertPresenter.DisplayAlert (AppResources.Success, AppResources.LinkSucceededBody, AppResources.Ok, null);
		}

		public static async Task<AlertResult> ShowLinkAccountStep2 ()
		{
			return await App.AlertPresenter.DisplayAlert (AppResources.LinkAccountConfirmTitle, AppResources.LinkAccountConfirmBody, AppResources.Ok, null);
		}

		public static async Task<AlertResult> ShowLocationRewardAlert ()
		{
			return await App.AlertPresenter.DisplayAlert (AppResources.EnableLocationRewardsTitle, AppResources.EnableLocationRewardsBody, AppResources.No, AppResources.Yes);
		}
	}
}
