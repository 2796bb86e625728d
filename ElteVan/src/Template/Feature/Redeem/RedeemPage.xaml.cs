/*
 * Claims a reward by ID and shows the resulting redemption code, optional barcode image, terms,
 * expiry and a shrinking countdown bar inside a modal page. When the modal host reports the page
 * as shown, the page loads the user's account for the current business. An unverified email or a
 * profile that fails validation closes the modal and offers verification or profile editing;
 * otherwise the page spins an image and claims the reward. The claim runs behind an activity
 * overlay, fills the labels from the response, and sizes the bar from the server clock to the
 * code's expiry. When the bar runs out, the code fades away and a refresh button that claims again
 * fades in.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using Autofac;
using ElteVan.Domain;
using ElteVan.Domain.DTO.Business.V2;
using ElteVan.Domain.DTO.Core;
using ElteVan.Domain.Services.Contracts;
using ElteVan.Domain.Services.Contracts.V2;
using ElteVan.GUI;
using ElteVan.GUI.AlertHandling;
using ElteVan.GUI.Contracts;
using ElteVan.GUI.Helpers;
using ElteVan.GUI.Models;
using ElteVan.GUI.Services.Contracts;
using ElteVan.GUI.Views;
using ElteVan.Mobile.Localization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElteVan.Template.Feature.Redeem
{
    public partial class RedeemPage : ContentPage, IPresentationStyle, IModalPage, IRedeemScreen, IPushNavigationActionPage, IPageAppearing, IDrilldown
    {
        /// <summary>
        /// Shared animation name: ClaimReward starts and stops the countdown under it, and
        /// PageWillBeHidden aborts it.
        /// </summary>
        private const string ProgressAnimation = "progress-animation";

        public RedeemPage()
        {
            InitializeComponent();

            Title = AppResources.RedemptionCode;

            // Overlay shown while the claim request is pending; ClaimReward presents it inside
            // AbsoluteLayout and dismisses it on success.
            ApiActivity = new ActivityView().FormatActivityView();

            RedemptionCode.Label.FontFamily = TemplateFeatureRedeemStylesheet.RedemptionCodeFont;
            RedemptionCode.Label.FontAttributes = TemplateFeatureRedeemStylesheet.RedemptionCodeFontAttribute;
            RedemptionCode.Label.TextColor = TemplateFeatureRedeemStylesheet.FontColor;

            RewardName.FontAttributes = TemplateFeatureRedeemStylesheet.RedemptionRewardNameFontAttribute;
            TermsLabel.FontAttributes = TemplateFeatureRedeemStylesheet.RedemptionTextFontAttribute;
            ExpirationLabel.FontAttributes = TemplateFeatureRedeemStylesheet.RedemptionExpirationFontAttribute;

            RefreshButton.GetBackingView().StrokeWidth = 1;
            RefreshButton.GetBackingView().StrokeColor = TemplateFeatureRedeemStylesheet.FontColor;
            // Twice the app's normal button font size.
            RefreshButtonLabel.FontSize = AppStylesheet.ButtonFontSize * 2;

            // Refresh runs the whole claim again and so fetches a new code; it stays disabled
            // until a countdown finishes.
            RefreshButton.ClickedHandler = () => { ClaimReward(); };

            // Content starts invisible and is faded in only after a successful claim.
            ScrollView.Opacity = 0;

            CloseButton.ClickedHandler = () =>
            {
                if (PresentingPage != null) PresentingPage.DismissModalPage();
            };

            // Closes the modal when the app goes to sleep, so a displayed code is not still on
            // screen after resume.
            MessagingCenter.Subscribe<object>(this, Constants.AppWentToSleep, sender => { PresentingPage.DismissModalPage(); });
        }

        ActivityView ApiActivity { get; set; }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Without a reward identifier there is nothing to claim, so both the account check and
            // the claim are skipped.
            if (RewardID == null) { return; }

            // Each cycle rotates the image from 360 down to 0 degrees around the Y axis; it is
            // committed only in the success branch below.
            var animation = new Animation(time => { image.RotationY = (1 - time) * 360; }, 0, 1);

            var userService = App.Container.Resolve<IUserAccountServiceV2>();
            // Calls nest: the current business first, then the user account for that business. The
            // result is marshalled to the main thread because every branch touches UI.
            App.GetCurrentBusiness(businessDetail =>
            {
                userService.GetUserAccount(businessDetail.ID, userResponse =>
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // A non-success response that arrives without an exception leaves the page
                        // as it is, with no claim and no alert.
                        if (userResponse.Code == DomainResponseCode.Success)
                        {
                            if (userResponse.Payload.IsEmailVerified == false)
                            {
                                // The verify alert is shown only after the modal has closed,
                                // through the dismissal callback; cancelling it skips sending the
                                // verification email.
                                if(PresentingPage != null) 
                                    PresentingPage.DismissModalPage(async () => {
                                        var alertResult = await AppAlerts.ShowVerifyAccountAlert();
                                        if (alertResult != AlertResult.Cancel)
                                        {
                                            VerificationHelper.SendVerification(userResponse.Payload.Email);
                                        }
                                    });
                            } else if (!userResponse.Payload.RunValidations(true)){
                                // After dismissal, unless the alert is cancelled, the
                                // EditProfilePage view is presented as a new modal through the
                                // same presenter.
                                if(PresentingPage != null)
                                    PresentingPage.DismissModalPage(async () => {
                                        var alertResult = await AppAlerts.ShowProfileCompletion();

                                        if (alertResult != AlertResult.Cancel)
                                        {
                                            var modalPage = ViewFactory.GetViewWithType("EditProfilePage") as IModalPage;

                                            if (modalPage != null) PresentingPage.PresentModalPage(modalPage);
                                        }
                                });
                            }
                            else
                            {
                                // The repeat callback always returns true, so the spin keeps going
                                // until PageWillBeHidden aborts it by the "image" name.
                                animation.Commit(image, "image", rate: 720, length: 5000, repeat: () => true);

                                ClaimReward();
                            }
                        }
                    });
                }, 
                userException => {
                    MessagingCenter.Send<object, Exception>(this, Constants.APIException, userException);
                });
                    
            });
        }

        void ClaimReward()
        {
            // The request runs as the callback for presenting the overlay, and the content fades
            // out first, so a refresh hides the old code before the new one arrives.
            ApiActivity.PresentActivityViewInAbsoluteLayout(AbsoluteLayout, async () =>
            {
                await ScrollView.FadeTo(0);

                var programService = App.Container.Resolve<IProgramMemberActivityService>();
                App.GetCurrentBusiness(businessDetail =>
                {
                    // The claim is made against the first program of the current business.
                    programService.ClaimReward(businessDetail.ID, businessDetail.Programs[0].ID, RewardID, claimResponse =>
                    {
                        Device.BeginInvokeOnMainThread(() =>
                {
                    if (claimResponse.Code == DomainResponseCode.Success)
                    {
                        RedemptionCode.Label.Text = claimResponse.Payload.Code;
                        if (!String.IsNullOrEmpty(claimResponse.Payload.CodeImageUri))
                        {
                            BarcodeImage.Source = ImageSource.FromUri(new Uri(claimResponse.Payload.CodeImageUri));
                        }
                                
                        RewardName.Text = claimResponse.Payload.Name;
                        TermsLabel.Text = claimResponse.Payload.DescriptionWithTerms();

                        // The reward's expiry is converted from UTC to local time and formatted
                        // with the current culture's short date and time patterns.
                        if (claimResponse.Payload.ExpireDate != null)
                        {
                            var expireDate = DateHelper.ConvertUTCToLocalDateTime(claimResponse.Payload.ExpireDate.Value);
                            var expireDateString = expireDate.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);
                            // Spaces are stripped from the time, so "3:45 PM" becomes "3:45PM".
                            var expireTimeString = expireDate.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern).Replace(" ", String.Empty);
                            ExpirationLabel.Text = String.Format("{0}: {1} {2}", AppResources.Expires, expireDateString, expireTimeString);
                        }
                        else
                        {
                            // Clears any expiry text left by an earlier claim.
                            ExpirationLabel.Text = null;
                        }

                        // While the code is valid, refresh is hidden and disabled; the code stack
                        // is made visible again because a previous countdown may have faded it
                        // out.
                        RefreshButton.Enabled = false;
                        RefreshButton.Opacity = 0;
                        CodeStack.Opacity = 1;

                        var progressHeight = TemplateFeatureRedeemStylesheet.ProgressBarHeight;
                        var screenWidth = App.Container.Resolve<IScreenSize>().GetScaledScreenSize().Width;
                        // The bar starts at the full scaled screen width.
                        AbsoluteLayout.SetLayoutBounds(ProgressBar, new Rectangle(0, 0, screenWidth, progressHeight));

                        // A countdown needs both the server time and the code expiration. Its
                        // length comes from server timestamps, while elapsed time is measured on
                        // the device clock.
                        if(claimResponse.Payload.ServerDateTime != null)
                        {
                            if (claimResponse.Payload.CodeExpirationDate != null)
                            {
                                var currentDateTime = claimResponse.Payload.ServerDateTime.Value;
                                // For example, a server time of 12:00:00 and a code expiry of
                                // 12:01:30 give 90 seconds.
                                var secondsToLive = (claimResponse.Payload.CodeExpirationDate.Value - currentDateTime).TotalSeconds;

                                var startTime = DateTime.UtcNow;

                                Action<double> callback = progress => {
                                    var timeDiff = DateTime.UtcNow - startTime;
                                    var elapsedSeconds = timeDiff.TotalSeconds;
                                    // The animation's own progress value is replaced by elapsed
                                    // wall-clock time divided by the lifetime, capped at 1. For
                                    // example, 30 s into 90 s gives 1/3, leaving the bar at two
                                    // thirds of the screen width.
                                    progress = Math.Min(elapsedSeconds / secondsToLive, 1);
                                    AbsoluteLayout.SetLayoutBounds(ProgressBar, new Rectangle(0, 0, (1 - progress) * screenWidth, progressHeight));
                                    // Once the cap is reached, the animation is stopped early by
                                    // name.
                                    if (progress == 1)
                                        this.AbortAnimation(ProgressAnimation);
                                };
                                var animation = new Animation(callback, 0, 1);
                                // Neither flag is inspected. The handler enables refresh, then
                                // fades the code out before fading the button in.
                                Action<double, bool> finished = (progress, complete) =>
                                {
                                    Device.BeginInvokeOnMainThread(async () =>
                                   {
                                       RefreshButton.Enabled = true;

                                       await CodeStack.FadeTo(0);
                                       await RefreshButton.FadeTo(1);
                                   });
                                };

                                // The 1000 rate spaces updates roughly one second apart; the
                                // length is the lifetime in milliseconds, e.g. 90 s becomes 90000.
                                animation.Commit(this, ProgressAnimation, rate: 1000, length: (uint)(secondsToLive * 1000), easing: Easing.Linear, finished: finished);
                            }
                            else 
                            {
                                // A code without an expiration gets no countdown, and the bar is
                                // hidden.
                                ProgressBar.IsVisible = false;
                            }
                        }
                        else
                        {
                            ProgressBar.IsVisible = false;
                        }

                        // The overlay is removed first, then the filled-in content fades in.
                        ApiActivity.DismissActivityView(async () => 
                        {
                            await ScrollView.FadeTo(1, easing: Easing.Linear);
                        });

                        // Broadcasts the claimed reward's ID to any subscribers.
                        MessagingCenter.Send<object, string>(this, Constants.RewardRedeemed, RewardID);
                    }
                    else
                    {
                        // On an error response the modal closes first and the server message is
                        // then shown as an alert; the response is also broadcast as an API error.
                        PresentingPage.DismissModalPage(() => 
                        {
                            App.AlertPresenter.DisplayAlert(AppResources.ErrorTitle, claimResponse.Message, AppResources.Ok);
                        });

                        MessagingCenter.Send<object, DomainResponse>(this, Constants.APIError, claimResponse);
                    }
                });
            },
            claimException => 
            {
                // Only the dismissal and the alert are marshalled to the main thread; the
                // exception broadcast below is sent from the callback's own thread.
                Device.BeginInvokeOnMainThread(() => {
                    PresentingPage.DismissModalPage(() => 
                    {
                        App.AlertPresenter.DisplayAlert(AppResources.ErrorTitle, claimException.Message, AppResources.Ok);
                    });
                });
                MessagingCenter.Send<object, Exception>(this, Constants.APIException, claimException);
            });
                });
            });
        }

        #region IPresentationStyle implementation
        /// <summary>
        /// Tells the host to show this page modally.
        /// </summary>
        public PresentationStyle PreferredPresentationStyle { get { return PresentationStyle.Modal; } }
        #endregion

        #region IModalPage implementation
        public View ModalContent
        {
            // The host displays the whole AbsoluteLayout, which also holds the activity overlay
            // and the progress bar.
            get { return AbsoluteLayout; }
        }

        /// <summary>
        /// Set by the modal host; every dismissal path in this page goes through it.
        /// </summary>
        public IModalPresenter PresentingPage { get; set; }

        /// <summary>Called when the containing modal page is about to present this one.</summary>
        /// <returns>True if the page may be shown, false if the presentation needs to be cancelled.</returns>
        public bool ShouldPresent(IModalPresenter presenter)
        {
            return true;
        }

        /// <summary>Called when the containing modal page is about to close this one.</summary>
        /// <returns>True if the page may be closed, false if the dismissal needs to be cancelled.</returns>
        public async Task<bool> ShouldDismiss(IModalPresenter presenter)
        {
            return true;
        }

        /// <summary>
        /// The host always shows a close button, which is wired to CloseButton's handler in the
        /// constructor.
        /// </summary>
        public bool ShowCloseButton { get { return true; } }
        #endregion

        #region IModalPage implementation
        public void PageWillBeShown()
        {
        }

        public void PageWasShown()
        {
            // The host's shown notification is what starts the account check and the claim in
            // OnAppearing.
            OnAppearing();
        }

        public void PageWillBeHidden()
        {
            // Stops both named animations, checking each one first, so neither keeps running while
            // the page is hidden.
            if (this.AnimationIsRunning(ProgressAnimation))
                this.AbortAnimation(ProgressAnimation);

            if (image.AnimationIsRunning("image"))
                image.AbortAnimation("image");
        }

        public void PageWasHidden()
        {
            // Passes the host's hidden notification on to the page's own disappearing handling.
            OnDisappearing();
        }
        #endregion

        #region IRedeemScreen
        public String RewardID { get; set; }
        #endregion

        #region IPushNavigationActionPage implementation
        public void Navigate(PushNavigationAction navMessage)
        {
            // The navigation identifier becomes the reward that is claimed the next time the page
            // is shown.
            RewardID = navMessage.Identifier;
        }
        #endregion
    }
}
