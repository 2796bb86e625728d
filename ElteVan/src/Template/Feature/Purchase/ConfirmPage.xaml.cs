/*
 * Shows a modal confirmation step for buying a reward. The caller sets Reward, Quantity,
 * ShippingAddress and AutoRedeem before the page appears. OnAppearing then fills in the reward
 * card and the confirmation text, and adds skill-testing questions and a terms checkbox only when
 * the reward needs them. PurchaseReward first runs the local checks and returns early if any
 * fails. It then shows an activity overlay and chains callbacks: current business, user account,
 * verification and profile checks, and finally the purchase service. Errors are broadcast through
 * MessagingCenter and shown as alerts.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using ElteVan.Domain.DTO.Business.V2;
using ElteVan.Domain.DTO.Core;
using ElteVan.Domain.DTO.User.V2;
using ElteVan.Domain.Services.Contracts.V2;
using ElteVan.GUI.Contracts;
using ElteVan.GUI.Models;
using ElteVan.GUI.Profile.FormViews;
using ElteVan.GUI.Views;
using ElteVan.Mobile.Localization;
using Xamarin.Forms;
using ElteVan.GUI.AlertHandling;
using Autofac;
using ElteVan.GUI.Helpers;
using ElteVan.Domain;

namespace ElteVan.Template.Feature.Purchase
{
    public partial class ConfirmPage : GeneralNavigationPage, IPurchaseScreen
    {
        /// <summary>
        /// Backing field for Reward; the property adds no logic, so Reward must be set before
        /// OnAppearing and PurchaseReward read it.
        /// </summary>
        RewardItem _reward;

        #region Public

        public int AvailablePoints { get; set; }
        /// <summary>
        /// Used twice: in the confirmation text total (Price * Quantity) and as the count sent to
        /// the purchase service.
        /// </summary>
        public int Quantity { get; set; }

        public RewardItem Reward
        {
            get
            {
                return _reward;
            }
            set
            {
                _reward = value;
            }
        }

        /// <summary>
        /// Passed to the purchase service unchanged; this page never reads or checks it.
        /// </summary>
        public Address ShippingAddress { get; set; }

        /// <summary>
        /// Chooses what follows a successful purchase: true opens the redeem page for the new item,
        /// false dismisses with a RewardPurchased message.
        /// </summary>
        public bool AutoRedeem { get; set; }

        /// <summary>
        /// Only styles controls and wires handlers, and never touches Reward, so the reward can be
        /// assigned after construction and is read later in OnAppearing.
        /// </summary>
        public ConfirmPage() : base()
        {
            InitializeComponent();

            Title = AppResources.Confirm;

            AvailableItem.HeightRequest = TemplateFeaturePurchaseStylesheet.RewardItemTotalHeight;
            AvailableItem.MaxTextBoxHeight = TemplateFeaturePurchaseStylesheet.MaxTextBoxHeight;

            AvailableItem.BadgeColor = TemplateFeaturePurchaseStylesheet.BadgeColor;
            AvailableItem.InsufficientBadgeColor = TemplateFeaturePurchaseStylesheet.InsufficientBadgeColor;
            AvailableItem.BadgeXOffset = TemplateFeaturePurchaseStylesheet.BadgeHorizOffset;
            AvailableItem.BadgeYOffset = TemplateFeaturePurchaseStylesheet.BadgeVertOffset;

            AvailableItem.GetLabel().FontFamily = TemplateFeaturePurchaseStylesheet.DescriptionTitleFont;
            AvailableItem.GetLabel().FontAttributes = TemplateFeaturePurchaseStylesheet.DescriptionTitleFontAttribute;
            AvailableItem.GetLabel().TextColor = TemplateFeaturePurchaseStylesheet.FontColor;
            AvailableItem.GetLabel().FontSize = TemplateFeaturePurchaseStylesheet.RewardFontSize;

            AvailableItem.GetPointsLabel().FontFamily = TemplateFeaturePurchaseStylesheet.BadgeFont;
            AvailableItem.GetPointsLabel().FontAttributes = TemplateFeaturePurchaseStylesheet.BadgeFontAttribute;
            AvailableItem.GetPointsLabel().TextColor = TemplateFeaturePurchaseStylesheet.BadgeFontColor;


            ConfirmText.FontFamily = TemplateFeaturePurchaseStylesheet.DescriptionFont;
            ConfirmText.FontAttributes = AppStylesheet.FontAttributeFromFontKey(TemplateFeaturePurchaseStylesheet.DescriptionFont);
            ConfirmText.FontSize = TemplateFeaturePurchaseStylesheet.DescriptionFontSize;
            ConfirmText.TextColor = TemplateFeaturePurchaseStylesheet.FontColor;

            Content.BackgroundColor = TemplateFeaturePurchaseStylesheet.BackgroundColor;

            ContinueButton.Text = AppResources.Confirm;
            ContinueButton.StandardBackgroundColor = TemplateFeaturePurchaseStylesheet.NextButtonColor;
            // The pressed colour is derived from the standard confirm colour rather than taken
            // from its own stylesheet entry, as the cancel button's is.
            ContinueButton.DepressedBackgroundColor = AppStylesheet.DarkenedColorFromColor(ContinueButton.StandardBackgroundColor);

            ContinueButton.ClickedHandler = () => { PurchaseReward(); };

            CancelButton.Text = AppResources.Cancel;
            CancelButton.StandardBackgroundColor = TemplateFeaturePurchaseStylesheet.CancelButtonColor;
            CancelButton.DepressedBackgroundColor = TemplateFeaturePurchaseStylesheet.CancelButtonDepressedColor;

            // Cancel closes the modal without any remote call.
            CancelButton.ClickedHandler = () => { this.PresentingPage.DismissModalPage(); };

            CheckBox.DepressedBackgroundColor = Color.Transparent;

            ReadTermsButton.DepressedBackgroundColor = Color.Transparent;
            ReadTermsButton.Label.FontSize = AppStylesheet.SmallFontSize;
            ReadTermsButton.Label.HorizontalTextAlignment = TextAlignment.Start;
            ReadTermsButton.Label.StandardColor = TemplateFeaturePurchaseStylesheet.FontColor;
            // The pressed terms label keeps the same colour at half its alpha.
            ReadTermsButton.Label.DepressedColor = TemplateFeaturePurchaseStylesheet.FontColor.MultiplyAlpha(0.5);
            ReadTermsButton.Text = AppResources.ItemTermsTextLabel;

            ReadTermsButton.ClickedHandler = () => { ReadTerms(); };


            // Hidden until OnAppearing has built the content, then faded in.
            Scroll.Opacity = 0;
        }

        /// <summary>
        /// Local checks (skill answers, then terms) run first and return early with an alert.
        /// Remote work starts only after both pass, so a rejected tap costs no network call.
        /// </summary>
        protected async Task PurchaseReward()
        {
            // figure out if we need to do a STQ
            if (SkillQuestionStack.Parent != null && SkillQuestionStack.Children.Count > 0)
            {
                // SkillQuestionStack only gets here while still attached, because OnAppearing
                // removes it when the reward has no questions. The flag collects failures across
                // all fields, so a single alert covers every wrong answer.
                bool invalid = false;

                foreach (var v in SkillQuestionStack.Children)
                {
                    // The section title label is also a child; the as-cast skips it and anything
                    // else that is not a question view.
                    var stq = v as SkillTestQuestionView;

                    if (stq != null && stq.Entry.IsValid() == false)
                    {
                        invalid = true;
                        continue;
                    }
                }

                if (invalid)
                {
                    await App.AlertPresenter.DisplayAlert(AppResources.FixErrors, AppResources.SkillTestIncorrectBody, AppResources.Ok, null);
                    return;
                }
            }

            // Terms must be ticked each time. A non-cancel alert result opens the terms, but the
            // purchase stops either way, so the user has to tap confirm again.
            if (Reward.TermsRequired && CheckBox.IsChecked == false)
            {
                var result = await App.AlertPresenter.DisplayAlert(AppResources.TermsAndConditions, AppResources.TermsDialogBody, AppResources.Ok, AppResources.ReadTerms);

                if (result != AlertResult.Cancel)
                {
                    ReadTerms();
                }

                return;
            }


            // The overlay covers the remote chain. The failure and rejection branches below
            // dismiss it before showing their alert.
            ActivityView activityView = ActivityViewHelper.FormatActivityView(new ActivityView());
            var programService = App.Container.Resolve<IProgramMemberActivityService>();
            // The remote flow runs only when the presenting page is an IPagePresenter, which is
            // what later opens the profile or redeem page.
            var pagePresenter = this.PresentingPage as IPagePresenter;

            // get the business to find the id and program id
            if (pagePresenter != null)
            {
                activityView.PresentActivityViewInAbsoluteLayout(Container, () => {
                    App.GetCurrentBusiness(businessDetail =>
                            {
                                var userAccountService = App.Container.Resolve<IUserAccountServiceV2>();
                                // The account is looked up with the business id from AppStrings,
                                // not with businessDetail.ID.
                                userAccountService.GetUserAccount(AppStrings.GetString(Constants.BusinessID), response =>
                                {
                                    // The result updates views and shows alerts, so the handling
                                    // is posted to the main thread.
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        if (response.Code == DomainResponseCode.Success)
                                        {
                                            // Email verification is checked before profile
                                            // completeness. An unverified account blocks the
                                            // purchase and can trigger a verification send to the
                                            // current user's email.
                                            if (Reward.VerificationRequired && response.Payload.IsEmailVerified == false)
                                            {
                                                activityView.DismissActivityView(async () =>
                                                {
                                                    var result = await AppAlerts.ShowVerifyAccountAlert();

                                                    if (result != AlertResult.Cancel)
                                                    {
                                                        VerificationHelper.SendVerification(App.CurrentUser.Email);
                                                    }
                                                });

                                            }
                                            else if (Reward.IsRedeemable == false && response.Payload.RunValidations(true) == false)
                                            {
                                                // Reached only for non-redeemable rewards whose
                                                // account fails RunValidations(true). Accepting the
                                                // alert opens EditProfilePage instead of buying.
                                                activityView.DismissActivityView(async () =>
                                                {
                                                    var result = await AppAlerts.ShowProfileCompletion();

                                                    if (result != AlertResult.Cancel)
                                                    {
                                                        var page = ViewFactory.GetViewWithType("EditProfilePage") as IPresentationStyle;

                                                        if (page != null)
                                                        {
                                                            pagePresenter.PresentPage(page);
                                                        }
                                                    }
                                                });
                                            }
                                            else
                                            {
                                                // Buys against the business's first program, so
                                                // Programs must hold at least one entry or the
                                                // indexer throws inside this callback.
                                                programService.PurchaseReward(businessDetail.ID, businessDetail.Programs[0].ID, Reward, ShippingAddress, Quantity,
                                            purchaseResponse =>
                                {
                                    Device.BeginInvokeOnMainThread(() =>
                                    {
                                        // Both success paths close this modal rather than the
                                        // overlay, because the overlay lives inside the page being
                                        // dismissed.
                                        if (purchaseResponse.Code == DomainResponseCode.Success)
                                        {
                                            App.LoggerService.WriteMessage("PURCHASE SUCCESSFUL!");

                                            if (AutoRedeem)
                                            {
                                                // The redeem page gets the ID from the purchase
                                                // response payload.
                                                var redeemPage = ViewFactory.GetViewWithType("RedeemPage") as IRedeemScreen;

                                                if (redeemPage != null)
                                                {
                                                    redeemPage.RewardID = purchaseResponse.Payload.ID;
                                                }

                                                var page = redeemPage as IPresentationStyle;

                                                if (page != null)
                                                {
                                                    // The redeem page is presented only in the
                                                    // dismissal's completion callback, once this modal
                                                    // has closed.
                                                    this.PresentingPage.DismissModalPage(() =>
                                                    {
                                                        pagePresenter.PresentPage(page);
                                                    });
                                                }
                                            }
                                            else
                                            {
                                                // Listeners receive the new purchase ID before the
                                                // modal closes.
                                                MessagingCenter.Send<object, string>(this, Constants.RewardPurchased, purchaseResponse.Payload.ID);
                                                this.PresentingPage.DismissModalPage();
                                            }
                                        }
                                        else
                                        {
                                            // The failed response is broadcast first. The alert
                                            // with the server message waits until the overlay is
                                            // gone.
                                            MessagingCenter.Send<object, DomainResponse>(this, Constants.APIError, purchaseResponse);
                                            activityView.DismissActivityView(() =>
                                            {
                                                App.AlertPresenter.DisplayAlert(AppResources.PurchaseFailed, purchaseResponse.Message, AppResources.Ok, null);
                                            });
                                        }
                                    });
                                }, purchaseException =>
                                {
                                    // The purchase exception is broadcast from the callback's own
                                    // thread; only the overlay and alert work is posted to the
                                    // main thread.
                                    MessagingCenter.Send<object, Exception>(this, Constants.APIException, purchaseException);
                                    Device.BeginInvokeOnMainThread(() =>
                                    {
                                        activityView.DismissActivityView(() =>
                                        {
                                            App.AlertPresenter.DisplayAlert(AppResources.PurchaseFailed, purchaseException.Message, AppResources.Ok, null);
                                        });
                                    });
                                });
                                        }
                                    }
                                    else
                                    {
                                        // The account lookup returned a non-success code, so the
                                        // purchase never starts.
                                        activityView.DismissActivityView(async () =>
                                        {
                                            MessagingCenter.Send<object, DomainResponse>(this, Constants.APIError, response);
                                            await App.AlertPresenter.DisplayAlert(AppResources.ErrorTitle, response.Message, AppResources.Ok, null);
                                        });
                                    }
                                });
                                },

                                exception =>
                                {
                                    // Error callback of the account lookup; like the purchase
                                    // exception path, it broadcasts and then alerts on the main
                                    // thread.
                                    MessagingCenter.Send<object, Exception>(this, Constants.APIException, exception);
                                    Device.BeginInvokeOnMainThread(() =>
                                    {
                                        activityView.DismissActivityView(() =>
                                        {
                                            App.AlertPresenter.DisplayAlert(AppResources.ErrorTitle, exception.Message, AppResources.Ok, null);
                                        });
                                    });
                                });
                            });
                        });
                   }
               }

        /// <summary>
        /// Shows the reward's terms text in a plain alert. PurchaseReward also uses it when the
        /// user picks the read-terms option.
        /// </summary>
        void ReadTerms()
        {
            App.AlertPresenter.DisplayAlert(AppResources.TermsAndConditions, Reward.Terms, AppResources.Ok, null);
        }

        /// <summary>
        /// Builds the content only while AvailableItem.Reward is null, so appearing again does not
        /// add the skill questions a second time.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (AvailableItem.Reward == null)
            {
                // Passes Int32.MaxValue rather than AvailablePoints, with no badge, so the card is
                // shown without a points comparison.
                AvailableItem.SetRewardWithAvailablePoints(Reward, Int32.MaxValue, BadgeContentType.None);


                // Fills the #QTY#, #NAME# and #TOTAL# placeholders. For example, Quantity 2 and
                // Price 150 give #QTY# "2" and #TOTAL# "300".
                var newText = AppResources.PurchaseConfirmText;
                newText = newText.Replace("#QTY#", Quantity.ToString());
                newText = newText.Replace("#NAME#", Reward.Name);
                newText = newText.Replace("#TOTAL#", (Reward.Price * Quantity).ToString());

                ConfirmText.Text = newText;

                // SKILL TEST

                if (Reward.SkillQuestions != null && Reward.SkillQuestions.Count > 0)
                {
                    // One title label heads the question list; PurchaseReward's cast skips it
                    // during validation.
                    var sectionTitle = new Label() { Text = AppResources.SkillTestQuestionSectionTitle, FontFamily = TemplateFeaturePurchaseStylesheet.DescriptionTitleFont, FontAttributes = TemplateFeaturePurchaseStylesheet.DescriptionTitleFontAttribute, FontSize = TemplateFeaturePurchaseStylesheet.DescriptionFontSize, TextColor = TemplateFeaturePurchaseStylesheet.FontColor };

                    SkillQuestionStack.Children.Add(sectionTitle);

                    // Each SkillQuestions entry's Key is the question text and its Value the
                    // expected answer, which becomes the field's validation pattern.
                    foreach (var q in Reward.SkillQuestions)
                    {
                        var newStq = new SkillTestQuestionView();
                        newStq.QuestionLabel.Text = q.Key;
                        newStq.QuestionLabel.FontFamily = TemplateFeaturePurchaseStylesheet.DescriptionFont;
                        newStq.QuestionLabel.FontAttributes = TemplateFeaturePurchaseStylesheet.DescriptionFontAttribute;
                        newStq.QuestionLabel.TextColor = TemplateFeaturePurchaseStylesheet.FontColor;
                        newStq.QuestionLabel.FontSize = TemplateFeaturePurchaseStylesheet.DescriptionFontSize;

                        // Captures this iteration's newStq, so each error button reports only its
                        // own field's errors.
                        newStq.Entry.ErrorButton.ClickedHandler = () =>
                        {
                            FormFieldHelper.PresentErrorsForFormField(newStq.Entry, AppResources.FixErrors, AppResources.SkillTestIncorrectBody);
                        };

                        // Builds the field definition with the expected answer for this question.
                        var newField = NewSTQField(AppResources.SkillTestPlaceholder, q.Value);

                        newStq.Entry.ProfileField = newField;
                        FormattedEntryView(newStq.Entry);

                        SkillQuestionStack.Children.Add(newStq);
                    }
                }
                else
                {
                    // Detaching the stack is what makes the Parent check in PurchaseReward skip
                    // skill validation.
                    Stack.Children.Remove(SkillQuestionStack);
                }

                if (Reward.TermsRequired == false)
                {
                    // Without required terms, the checkbox row is removed and PurchaseReward's
                    // terms check is skipped by the same TermsRequired flag.
                    Stack.Children.Remove(TermsStack);
                }

                // Reveals the content hidden in the constructor, with a 250 ms fade.
                Scroll.FadeTo(1, 250);
            }
        }

        /// <summary>
        /// Applies the form style, using the same colour for both background arguments. It returns
        /// the same instance it was given.
        /// </summary>
        IFormField FormattedEntryView(IFormField entryView)
        {
            entryView.FormatView(TemplateFeaturePurchaseStylesheet.FormFieldBackgroundColor, TemplateFeaturePurchaseStylesheet.FormFieldBackgroundColor, TemplateFeaturePurchaseStylesheet.FormFontColor, TemplateFeaturePurchaseStylesheet.FormFont, AppStylesheet.FontAttributeFromFontKey(TemplateFeaturePurchaseStylesheet.FormFont).ToString(), TemplateFeaturePurchaseStylesheet.FormFontSize);

            return entryView;
        }

        /// <summary>
        /// Wraps the raw answer in word boundaries without escaping it, so any regex syntax in the
        /// answer acts as pattern syntax. For example, answer 42 gives (\b(42)\b). The placeholder
        /// is upper-cased, and an empty entry gets the required-field message.
        /// </summary>
        ProfileField NewSTQField(string placeholder, string answer)
        {
            return new ProfileField() 
            {
                Definition = new TextProfileField()
                {
                    Display = placeholder.ToUpper(),
                    IsRequired = true,
                    IsRequiredErrorMessage = AppResources.SkillTestRequiredBody,
                    RegexErrorMessage = AppResources.IncorrectAnswer,
                    Regex = String.Format("(\\b({0})\\b)", answer)
                }

            };
        }

        #endregion

        #region IPresentationStyle implementation

        /// <summary>
        /// Presented as a modal with navigation, which is why cancel and both success paths close
        /// it with DismissModalPage.
        /// </summary>
        public override PresentationStyle PreferredPresentationStyle
        {
            get
            {
                return PresentationStyle.ModalNavigation;
            }
        }

        #endregion
    }
}
