/*
 * Turns the profile form into an edit page. The constructor turns on the base page's change
 * checking, initial validation and required markers. Load makes sure an account is present before
 * laying out the fields. When no account is held yet, it is fetched by business ID and the result
 * is applied on the main thread. Failed responses and exceptions are broadcast through
 * MessagingCenter and not handled here.
 */
using System;
using System.Text;
using ElteVan.Domain;
using ElteVan.Domain.DTO.User.V2;
using ElteVan.Domain.Services.Implementations.V2;
using ElteVan.GUI;
using ElteVan.GUI.AlertHandling;
using ElteVan.GUI.Helpers;
using ElteVan.GUI.Models;
using ElteVan.GUI.Views;
using Xamarin.Forms;
using ElteVan.Domain.DTO.Core;

namespace ElteVan.Template.Feature.Profile
{
	public class EditProfilePage : ProfilePage
	{
		public EditProfilePage () : base ()
		{
			Title = Mobile.Localization.AppResources.EditProfile;
			GetSubmitButtonLabel().Text = Mobile.Localization.AppResources.SignUp;
			ShouldCheckForChanges = true;
			ShouldPerformInitialFieldValidation = true;
			ShowRequiredIndicator = true;
		}
		
		protected override void Load ()
		{
			if (UserAccount == null) 
				{
				UserAccountService _accountService = new UserAccountService ();
				// Either callback may run off the UI thread, so all UI work on success is sent
				// back to it with BeginInvokeOnMainThread.
				_accountService.GetUserAccount (AppStrings.GetString ("BusinessID"), (accountResponse) => 
					{
						Device.BeginInvokeOnMainThread (async () =>
							{
					
								if (accountResponse.Code == DomainResponseCode.Success) 
									{
									UserAccount = accountResponse.Payload;

						            // Password entries show a fixed mask, and after layout the
						            // account model's Password and ConfirmPassword are set to
						            // null.
						            PrimaryPasswordEntryView.SetValue ("######");
						            ConfirmPasswordEntryView.SetValue ("######");

						            LayoutFields ();
						            
						            UserAccount.Password = null;
						            UserAccount.ConfirmPassword = null;
						            
						            // Verify the user account email
						            if (!UserAccount.IsEmailVerified) 
						            	{
						                AlertResult _alertResult = await AppAlerts.ShowVerifyAccountAlert();

						                // Any answer other than Cancel sends a verification email
						                // to the account's address.
						                if (_alertResult != AlertResult.Cancel) 
						                	{
						                    VerificationHelper.SendVerification (UserAccount.Email);
						                }
						            }

						            if (ShouldPerformInitialFieldValidation) 
						            	{
						                PresentValidationErrorsFromAccount (UserAccount, true);
						            }
						        } 
						        else 
						        	{
						            MessagingCenter.Send <object, DomainResponse> (this, Constants.APIError, accountResponse);
						        }
						    });},  (emptyAccountException) => {
						        MessagingCenter.Send <object, Exception> (this, Constants.APIException, emptyAccountException);
						    });

						}
				else 
					{
						// Same steps as the success branch, but with no fetch, no email check and
						// no initial validation.
						PrimaryPasswordEntryView.SetValue ("######");
						ConfirmPasswordEntryView.SetValue ("######");

						LayoutFields ();
						
						UserAccount.Password = null;
						UserAccount.ConfirmPassword = null;
				}
		}

		/// <summary>
		/// Overrides the base hook with an empty body, so this page adds no action after a
		/// successful submission.
		/// </summary>
		protected override void FinishedSuccessfulAccountSubmission (ElteVan.Domain.DTO.User.V2.UserAccount account)
		{
		}
	}
}
