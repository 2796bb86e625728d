/*
 * Runs a modal barcode scanner that sends each accepted code to the points service and reacts to
 * the reply. A ZXing scan callback maps the barcode format to a CodeSource. On the main thread it
 * then sets a busy flag, vibrates, covers the scanner with an activity overlay and calls GetPoints
 * with the business ID, the stored program ID and the scanned text. Success closes the modal and
 * may open a confirmation page and a thank-you alert. Failures show an alert chosen by error code
 * and broadcast the response, while request exceptions hide the overlay and broadcast the
 * exception. The modal lifecycle callbacks forward to OnAppearing and OnDisappearing, which turn
 * decoding on and off.
 */
using System;
using System.Threading.Tasks;
using ElteVan.Domain;
using ElteVan.Domain.DTO.Business.V2;
using ElteVan.Domain.DTO.Core;
using ElteVan.GUI.Contracts;
using ElteVan.GUI.Helpers;
using ElteVan.GUI.Models;
using ElteVan.GUI.Services.Contracts;
using ElteVan.GUI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Autofac;
using ElteVan.Domain.Services.Contracts.V2;
using ElteVan.Mobile.Localization;
using ZXing;

namespace ElteVan.Template.Feature.Scanner
{
    public partial class ScannerPage : ContentPage, IModalPage, IPresentationStyle, IAuthPage, IPageAppearing
    {
        private ActivityView _activityView;
        /// <summary>
        /// Set while a scan is being handled so that further decoder results are dropped; failure
        /// and exception paths clear it again after their alert or overlay is gone.
        /// </summary>
        private bool _processingScan = false;

        /// <summary>
        /// Category passed to App.Tracker for both the success and the failure events recorded on
        /// this page.
        /// </summary>
        public static readonly string TrackingCategory = "Scanner";

        public ScannerPage()
        {
            this.InitializeComponent();

            this.Title = AppResources.Scan;
            this.InstructionLabel.FontFamily = AppStylesheet.FontFromKey("Bold");
            this.InstructionLabel.FontAttributes = AppStylesheet.FontAttributeFromFontKey("Bold");

            this.InstructionLabel.Text = AppResources.ScanInstructions;
            this.CancelButtonLabel.Text = AppResources.Close;

            // Close does nothing until a presenter has assigned PresentingPage.
            this.CancelButton.ClickedHandler = () =>
            {
                if (this.PresentingPage != null)
                {
                    this.PresentingPage.DismissModalPage();
                }
            };

            // Raised for each decoded barcode; while the busy flag is set, the result is ignored
            // at once.
            ScannerView.ZXScannerView.OnScanResult += (result) =>
            {
                if (_processingScan)
                {
                    return;
                }

                // Only three formats are told apart. For example, an EAN_13 result falls to the
                // default branch and is sent as CodeSource.Unknown.
                CodeSource source;
                switch (result.BarcodeFormat)
                {
                    case BarcodeFormat.QR_CODE:
                        source = CodeSource.QR;
                        break;
                    case BarcodeFormat.CODE_128:
                        source = CodeSource.Code128;
                        break;
                    case BarcodeFormat.ITF:
                        source = CodeSource.ITF;
                        break;
                    default:
                        source = CodeSource.Unknown;
                        break;
                }

                Device.BeginInvokeOnMainThread(() =>
                {
                    this._processingScan = true;
                    App.Container.Resolve<IDeviceAlert>().ShortVibrate();
                    // GetPoints is called from the overlay's completion callback, so the request
                    // starts only after the activity view covers the scanner.
                    this.ActivityView.PresentActivityViewInAbsoluteLayout(this.ScannerView, () =>
                        {
                            var programContentService = App.Container.Resolve<IProgramMemberActivityService>();
                            var persistenceService = App.Container.Resolve<IPersistService>();
                            bool didFindProgramID;
                            // The program ID comes from persisted storage under
                            // Constants.ProgramID, while the business ID comes from AppStrings.
                            var programID = persistenceService.GetValue<string>(Constants.ProgramID, out didFindProgramID);
                            // GetPoints takes a response callback and an exception callback, and
                            // each one moves back to the main thread before touching the UI.
                            programContentService.GetPoints(AppStrings.GetString(Constants.BusinessID), programID, result.Text, CodeType.Scan, source,
                                (scanResponse) =>
                                {
                                    Device.BeginInvokeOnMainThread(() =>
                                    {
                                        if (scanResponse.Code == DomainResponseCode.Success)
                                        {
                                            App.Tracker.RecordEvent(TrackingCategory, AnalyticsActions.KeywordEntered, "Success");
                                            // The scanner modal is closed first, and the follow-up
                                            // page and alert run in the dismissal callback so that
                                            // they appear from the presenting page.
                                            this.PresentingPage.DismissModalPage(async () =>
                                                {
                                                    // A confirmation page is shown only when the reward
                                                    // list in Item2 is non-empty and the factory view
                                                    // implements both IModalPage and
                                                    // IConfirmationScreen.
                                                    if (scanResponse.Payload.Item2 != null && scanResponse.Payload.Item2.Count > 0)
                                                    {
                                                        var modal = ViewFactory.GetViewWithType("PointConfirmationPage") as IModalPage;
                                                        if (modal != null)
                                                        {
                                                            var pointConfirmationPage = modal as IConfirmationScreen;
                                                            if (pointConfirmationPage != null)
                                                            {
                                                                pointConfirmationPage.ActionRewards = scanResponse.Payload.Item2;
                                                                this.PresentingPage.PresentModalPage(modal);
                                                            }
                                                        }
                                                    }

                                                    // Item1 carries the thank-you text; when it is null
                                                    // or empty, no alert follows.
                                                    if (!string.IsNullOrEmpty(scanResponse.Payload.Item1))
                                                    {
                                                        await App.AlertPresenter.DisplayAlert(AppResources.ThanksForScan, scanResponse.Payload.Item1, AppResources.Ok);
                                                    }
                                                });
                                        }
                                        else
                                        {
                                            // UnauthorizedUser skips both tracking and the alert,
                                            // and only the APIError message below is sent for it.
                                            if (scanResponse.ErrorCode != ErrorCodes.UnauthorizedUser)
                                            {
                                                App.Tracker.RecordEvent(TrackingCategory, AnalyticsActions.KeywordEntered, "Fail", scanResponse.ErrorCode);//track as failed
                                                Device.BeginInvokeOnMainThread(() =>
                                                    {
                                                        string alertTitle = null;
                                                        string alertBody = null;
                                                        var cancelButtonTitle = AppResources.Close;
                                                        // True closes the scanner before the alert is shown;
                                                        // false keeps it open and offers a Try Again choice.
                                                        bool closeOnDismissal = true;
                                                        if (scanResponse != null)
                                                        {
                                                            alertBody = scanResponse.Message;
                                                        }

                                                        // No transaction and already scanned by this user
                                                        // get the processing title, auto-associated gets the
                                                        // thanks title, and already scanned gets the
                                                        // unsuccessful title, all of which close the
                                                        // scanner. Any other error code keeps the scanner
                                                        // open.
                                                        if (scanResponse.ErrorCode == ErrorCodes.ScanUnsuccessfulNoTransaction || scanResponse.ErrorCode == ErrorCodes.ScanUnsuccessfulAlreadyScannedByUser)
                                                        {
                                                            alertTitle = AppResources.ScanProcessing;
                                                        }
                                                        else if (scanResponse.ErrorCode == ErrorCodes.ScanUnsuccessfulAutoAssociatedWithUser)
                                                        {
                                                            alertTitle = AppResources.ThanksForScan;
                                                        }
                                                        else if (scanResponse.ErrorCode == ErrorCodes.ScanUnsuccessfulAlreadyScanned)
                                                        {
                                                            alertTitle = AppResources.ScanUnsuccessfulTitle;
                                                        }
                                                        else
                                                        {
                                                            alertTitle = AppResources.ScanUnsuccessfulTitle;
                                                            closeOnDismissal = false;
                                                        }

                                                        if (closeOnDismissal)
                                                        {
                                                            this.PresentingPage.DismissModalPage(async () =>
                                                                {
                                                                    await App.AlertPresenter.DisplayAlert(alertTitle, alertBody, cancelButtonTitle);
                                                                    this._processingScan = false;
                                                                });
                                                        }
                                                        else
                                                        {
                                                            // Only the overlay is removed, so the camera view
                                                            // stays. An AlertResult.Cancel closes the modal, any
                                                            // other result leaves it open, and in both cases the
                                                            // flag is cleared so that the next result is
                                                            // accepted.
                                                            this.ActivityView.DismissActivityView(async () =>
                                                                {
                                                                    var alertResult = await App.AlertPresenter.DisplayAlert(alertTitle, alertBody, cancelButtonTitle, AppResources.TryAgain);
                                                                    if (alertResult == AlertResult.Cancel)
                                                                    {
                                                                        this.PresentingPage.DismissModalPage();
                                                                    }

                                                                    this._processingScan = false;
                                                                });
                                                        }
                                                    });
                                            }
                                            // Sent for every non-success response,
                                            // UnauthorizedUser included, so that subscribers to
                                            // Constants.APIError can react.
                                            Xamarin.Forms.MessagingCenter.Send<object, DomainResponse>(this, Constants.APIError, scanResponse);
                                        }
                                    });
                                }, (scanException) =>
                                {
                                    Device.BeginInvokeOnMainThread(() =>
                                    {
                                        this.ActivityView.DismissActivityView(async () =>
                                            {
                                                this._processingScan = false;
                                            });
                                    });
                                    // Request exceptions remove the overlay, resume scanning and
                                    // are broadcast to APIException subscribers.
                                    Xamarin.Forms.MessagingCenter.Send<object, System.Exception>(this, Constants.APIException, scanException);
                                });
                        });
                });
            };
        }

        /// <summary>
        /// Created and formatted on first use, then reused for every scan on this page.
        /// </summary>
        private ActivityView ActivityView
        {
            get
            {
                return this._activityView = this._activityView ?? ActivityViewHelper.FormatActivityView(new ActivityView());
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Decoding restarts and an initial focus is requested each time the page appears or
            // the modal is shown.
            this.ScannerView.ZXScannerView.IsScanning = true;
            this.ScannerView.ZXScannerView.AutoFocus();

            // On iOS only the single AutoFocus above is requested; other platforms also get a
            // repeating timer.
            if (Device.OS == TargetPlatform.iOS)
            {
                return;
            }

            // Every two seconds focus is retried while ModalContent still has a parent. Returning
            // false once it has been removed stops the timer.
            Device.StartTimer(TimeSpan.FromSeconds(2), () =>
                {
                    if (ModalContent.Parent != null)
                    {
                        App.LoggerService.WriteMessage("Attempting Autofocus " + ModalContent.Parent);
                        this.ScannerView.ZXScannerView.AutoFocus();
                        return true;
                    }
                    else
                    {
                        App.LoggerService.WriteMessage("Stopping Autofocus : View Removed from screen");

                        return false;
                    }
                });
        }

        protected override void OnDisappearing()
        {
            // Decoding stops before the base handling runs; PageWillBeHidden also routes here.
            this.ScannerView.ZXScannerView.IsScanning = false;

            base.OnDisappearing();
        }

        #region IModalPage implementation

        public void PageWillBeShown()
        {
        }

        /// <summary>
        /// The presenter's shown and hidden callbacks reuse the page lifecycle overrides, so
        /// scanning starts and stops with the modal as well as with normal navigation.
        /// </summary>
        public void PageWasShown()
        {
            this.OnAppearing();
        }

        public void PageWillBeHidden()
        {
            this.OnDisappearing();
        }

        public void PageWasHidden()
        {
        }

        public View ModalContent
        {
            get { return this.Container; }
        }

        public IModalPresenter PresentingPage
        {
            get;
            set;
        }

        /// <summary>
        /// The scanner never blocks being presented or dismissed.
        /// </summary>
        public bool ShouldPresent(IModalPresenter presenter)
        {
            return true;
        }

        public async Task<bool> ShouldDismiss(IModalPresenter presenter)
        {
            return true;
        }

        #endregion

        #region IPresentationStyle

        public bool ShowCloseButton
        {
            get { return true; }
        }

        #endregion

        #region IPresentationStyle implementation

        public PresentationStyle PreferredPresentationStyle
        {
            get
            {
                return PresentationStyle.Modal;
            }
        }

        #endregion

        #region IAuthPage implementation

        public bool PageRequiresAuth
        {
            get
            {
                return true;
            }
        }

        #endregion

    }
}
