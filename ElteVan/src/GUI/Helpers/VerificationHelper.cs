/*
 * Asks the user account service to resend the email verification for the current business and
 * reports the result through MessagingCenter. The business comes from App.GetCurrentBusiness, and
 * its ID is passed to ResendEmailVerification. A Success code broadcasts EmailVerificationSent and
 * shows an alert naming the user's email; any other code broadcasts APIError with the response; an
 * exception broadcasts APIException.
 */
using System;
using Autofac;
using ElteVan.Domain;
using ElteVan.Domain.DTO.Business.V2;
using ElteVan.Domain.DTO.Core;
using ElteVan.Domain.DTO.User.V2;
using ElteVan.Domain.Services.Contracts.V2;
using ElteVan.GUI.Models;
using ElteVan.Mobile;
using ElteVan.Mobile.Localization;
using Xamarin.Forms;

namespace ElteVan.GUI.Helpers
{
	public static class VerificationHelper
	{
		public static void SendVerification(string userEmail)
		{
			App.GetCurrentBusiness((businessDetail) => {

				var userService = App.Container.Resolve<IUserAccountServiceV2>();
				userService.ResendEmailVerification(businessDetail.ID, (emailResponse) => {

					Device.BeginInvokeOnMainThread(async () => 
					{
						if(emailResponse.Code == DomainResponseCode.Success)
						{
							MessagingCenter.Send<object>(emailResponse, Constants.EmailVerificationSent);

							string messageBodyText = AppResources.VerificationSentBody;
							messageBodyText = messageBodyText.Replace("#EMAIL#", userEmail);

							await App.AlertPresenter.DisplayAlert(AppResources.VerificationSentTitle, messageBodyText, AppResources.Ok);
						}
						else
						{
							MessagingCenter.Send<object, DomainResponse>(new object(), Constants.APIError, emailResponse);
						}
					});
				}, (emailException) => {

					// Unlike the response handler, this send is not wrapped in
					// BeginInvokeOnMainThread.
					MessagingCenter.Send<object, Exception>(new object(), Constants.APIException, emailException);
				});

			});
		}
	}
}
