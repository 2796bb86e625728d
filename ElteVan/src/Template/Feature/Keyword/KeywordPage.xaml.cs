/*
 * Shows a modal page where a signed-in user types a keyword and submits it to earn program points.
 * Pressing Done or the keyboard's return key calls Submit. Submit shows an activity overlay, gets
 * the current business, and calls GetPoints on the business's first program. On success the modal
 * is dismissed, and then a reward confirmation page and a message alert may follow. On failure the
 * overlay is removed and an alert offers Cancel or Try Again. The modal presenter assigns
 * PresentingPage, and the dismiss and present steps run only when it is set.
 */
using System;
using Autofac;
using ElteVan.Domain.DTO.Business.V2;
using ElteVan.Domain.DTO.Core;
using ElteVan.Domain.Services.Contracts.V2;
using ElteVan.GUI;
using ElteVan.GUI.Contracts;
using ElteVan.GUI.Helpers;
using ElteVan.GUI.Models;
using ElteVan.GUI.Views;
using ElteVan.Mobile.Localization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ElteVan.Domain;
using ElteVan.GUI.Profile.FormViews;

namespace ElteVan.Template.Feature.Keyword
{
	public partial class KeywordPage : ContentPage, IModalPage, IPresentationStyle, IAuthPage, IPageAppearing
	{
		/// <summary>
		/// Category passed to App.Tracker.RecordEvent for both the success event and the failure
		/// event.
		/// </summary>
		public static readonly string TrackingCategory = "KeywordPage";

		public KeywordPage ()
		{
			InitializeComponent ();

			Title = AppResources.Keyword;

			StackLayout.Spacing = 10;
			KeywordEntry.IgnoreButton = true;
			KeywordEntry.GetEntry().TextAlignment = TextAlignment.Center;
			// The entry is made twice the app's standard button height.
			KeywordEntry.HeightRequest = (AppStylesheet.ButtonHeight * 2);

			KeywordEntry.FormatView(TemplateFeatureKeywordStylesheet.FormValueBackgroundColor, TemplateFeatureKeywordStylesheet.FormValueErrorColor, TemplateFeatureKeywordStylesheet.FormTextColor, TemplateFeatureKeywordStylesheet.FormValueFont, TemplateFeatureKeywordStylesheet.FormValueFontAttribute.ToString(), TemplateFeatureKeywordStylesheet.FormValueFontSize);
			KeywordEntry.GetEntry().Placeholder = AppResources.KeywordPlaceholder;
			KeywordEntry.GetEntry().Keyboard = Keyboard.Create(KeyboardFlags.None);
			// The return key goes through the submit button's handler, so typing and tapping both
			// unfocus the field before Submit runs. The handler is assigned further down, but it
			// is only looked up when Completed fires.
			KeywordEntry.GetEntry().Completed += (sender, e) => 
			{
				App.LoggerService.WriteMessage("COMPLETED!");
				if(SubmitButton.ClickedHandler != null) {
					SubmitButton.ClickedHandler();
				}
				return;
			};






			SubmitButtonLabel.Text = AppResources.Done;
			SubmitButton.ClickedHandler = () => 
			{
				KeywordEntry.UnfocusField ();
				Submit(null, null);
			};



			CancelButtonLabel.Text = AppResources.Cancel;
			// With no presenter assigned, Cancel only removes focus and the page stays open.
			CancelButton.ClickedHandler = () => 
			{
				KeywordEntry.UnfocusField ();
				if (PresentingPage != null) {
					PresentingPage.DismissModalPage ();
				}
			};
		}

		/// <summary>
		/// When GetValue returns null, nothing is sent and no overlay appears. The sender and args
		/// are not used.
		/// </summary>
		public void Submit(object sender, EventArgs args) 
		{
			if (KeywordEntry.GetValue() != null) {
				var keyword = KeywordEntry.GetValue();
				var programService = App.Container.Resolve<IProgramMemberActivityService> ();

				var activityView = ActivityViewHelper.FormatActivityView(new ActivityView ());
				// Shared by the failed-response path and the exception path. It removes the
				// overlay on the main thread and shows the DomainResponse message. For exceptions
				// the message is null. Choosing Cancel closes the modal, and Try Again leaves the
				// page open for another attempt.
				Action<object> keywordError = (error) => {

                    Device.BeginInvokeOnMainThread(async () => {
						activityView.DismissActivityView (null);
						string message = null;
						var domainResponse = error as DomainResponse;
						if (domainResponse != null) {
							message = domainResponse.Message;
						}

						var alertResult = await App.AlertPresenter.DisplayAlert (AppResources.KeywordUnsuccessfulTitle, message, AppResources.Cancel, AppResources.TryAgain);
						if (alertResult == AlertResult.Cancel) {
							if (PresentingPage != null) {
								PresentingPage.DismissModalPage ();
							}
						}
					});
				};

				// The request starts only after the overlay has been placed in Container. The
				// points go to the first entry in the business's Programs list.
				activityView.PresentActivityViewInAbsoluteLayout (Container, () => {
					App.GetCurrentBusiness (businessDetail => {
						programService.GetPoints (businessDetail.ID, businessDetail.Programs [0].ID, keyword, CodeType.Keyword, CodeSource.Text, getPointsResponse => {
							Device.BeginInvokeOnMainThread (() => {
								// On success the modal is dismissed first. Tracking, the
								// confirmation page and the alert all run in the dismiss callback,
								// so none of them happen when PresentingPage is null.
								if (getPointsResponse.Code == DomainResponseCode.Success) {

									if (PresentingPage != null) {
									PresentingPage.DismissModalPage (async () => {
										// Track that we received a keyword
										App.Tracker.RecordEvent (TrackingCategory, AnalyticsActions.KeywordEntered, "Success");

                                        // Item2 holds the rewards to confirm. The confirmation
                                        // page is shown only if the list is non-null and not
                                        // empty.
                                        if (getPointsResponse.Payload.Item2 != null && getPointsResponse.Payload.Item2.Count > 0)
                                        {
                                            // The view must be both an IModalPage and an
                                            // IConfirmationScreen. If it is not, the confirmation
                                            // step is skipped without notice.
                                            var confirmationScreen = ViewFactory.GetViewWithType("PointConfirmationPage") as IModalPage;
                                            if (confirmationScreen != null)
                                            {
                                                var confirmationPage = confirmationScreen as IConfirmationScreen;
                                                if (confirmationPage != null)
                                                {
                                                    confirmationPage.ActionRewards = getPointsResponse.Payload.Item2;
                                                    PresentingPage.PresentModalPage(confirmationScreen);
                                                }
                                            }
                                        }

										// Item1 is a text message, and the alert appears only when
										// it is not empty.
										if(!string.IsNullOrEmpty(getPointsResponse.Payload.Item1))
										{
											await App.AlertPresenter.DisplayAlert(AppResources.KeywordReceived, getPointsResponse.Payload.Item1, AppResources.Ok, null);
										}
									});
									}
								} else {
									// Every failed response is broadcast on APIError.
									// Unauthorized-user errors stop at the broadcast, with no
									// tracking event and no retry alert.
									MessagingCenter.Send<object, DomainResponse> (this, Constants.APIError, getPointsResponse);
									if(getPointsResponse.ErrorCode != ErrorCodes.UnauthorizedUser) {
										App.Tracker.RecordEvent (TrackingCategory, AnalyticsActions.KeywordEntered, "Fail", getPointsResponse.ErrorCode);
										keywordError (getPointsResponse);
									}
								}
							});
						}, getPointsException => {
							// Exceptions are broadcast on APIException and then go to
							// keywordError, which moves the UI work to the main thread itself.
							MessagingCenter.Send<object, Exception> (this, Constants.APIException, getPointsException);
							keywordError (getPointsException);
						});
					});

				});
			}
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();

			// Focuses the entry in a different way on each platform. Other platforms get no focus
			// call.
			Device.OnPlatform(
				iOS: () =>
				{
					KeywordEntry.GetEntry().Helper.Focused();
				},
				Android: () =>
				{
					KeywordEntry.GetEntry().Focus();
				}
			);
		}

		public void PageWillBeShown()
		{
		}

		public void PageWasShown()
		{
			// Running OnAppearing again puts focus back on the entry whenever the presenter
			// reports that the page has been shown.
			OnAppearing();
		}

		public void PageWillBeHidden()
		{
			// Stops the entry from keeping focus while the page is hidden.
			KeywordEntry.UnfocusField();
		}

		public void PageWasHidden()
		{
		}

		public View ModalContent 
		{
			get 
			{
				// The same layout that Submit uses to hold the activity overlay.
				return Container;
			}
		}

		public IModalPresenter PresentingPage 
		{
			get;
			set;
		}


		/// <summary>
		/// The page never refuses to be presented or dismissed.
		/// </summary>
		public bool ShouldPresent (IModalPresenter presenter)
		{
			return true;
		}

		public async System.Threading.Tasks.Task<bool> ShouldDismiss (IModalPresenter presenter)
		{
			return true;
		}

		public bool ShowCloseButton 
		{
			get 
			{ 
				return true; 
			}
		}

		public PresentationStyle PreferredPresentationStyle 
		{ 
			get 
			{ 
				return PresentationStyle.Modal; 
			} 
		}

		/// <summary>
		/// Marks the page as one that requires a signed-in user.
		/// </summary>
		public bool PageRequiresAuth { get { return true; } }
	}
}
