/*
 * Shows one reward as a modal purchase screen. The constructor styles the XAML controls and wires
 * the three buttons, and OnAppearing fills them in once from Reward and AvailablePoints, which
 * must be set beforehand. The chosen option and quantity are read from two lazily built picker
 * fields, and a change to either recomputes the cost and remaining-points labels. Picking an
 * option rebuilds the quantity choices, because how many can be afforded depends on that option's
 * price. Purchase then hands the selection, points, address and AutoRedeem flag through the
 * presenting page to an address page or a confirm page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElteVan.Domain.DTO.Business.V2;
using ElteVan.Domain.DTO.User.V2;
using ElteVan.GUI.Contracts;
using ElteVan.GUI.Helpers;
using ElteVan.GUI.Models;
using ElteVan.GUI.Profile.FormViews;
using Xamarin.Forms;

using ElteVan.Mobile.Localization;
using ElteVan.GUI.Views;

namespace ElteVan.Template.Feature.Purchase
{
    public partial class PurchasePage : GeneralNavigationPage, IPurchaseScreen
    {
        /// <summary>
        /// Category string passed to App.Tracker with the button tap events recorded on this page.
        /// </summary>
        public static readonly string TrackingCategory = "PurchasePage";

        /// <summary>
        /// Set on the first OnAppearing so that the one-time population, child removals and picker
        /// insertion below do not run again when the page appears a second time.
        /// </summary>
        bool _loadedReward;

        public PurchasePage()
        {
            InitializeComponent();

            Title = AppResources.PurchaseReward;

            Stack.Spacing = TemplateFeaturePurchaseStylesheet.StackSpacing;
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
            // The content starts fully transparent and is faded in at the end of OnAppearing, once
            // it has been filled.
            ScrollView.Opacity = 0.0f;

            DescriptionTitle.Text = AppResources.DescriptionAndTerms;
            DescriptionTitle.FontAttributes = TemplateFeaturePurchaseStylesheet.DescriptionTitleFontAttribute;
            DescriptionTitle.FontFamily = TemplateFeaturePurchaseStylesheet.DescriptionTitleFont;
            DescriptionTitle.FontSize = TemplateFeaturePurchaseStylesheet.DescriptionFontSize;
            DescriptionTitle.TextColor = TemplateFeaturePurchaseStylesheet.FontColor;

            DescriptionText.FontFamily = TemplateFeaturePurchaseStylesheet.DescriptionFont;
            DescriptionText.FontSize = TemplateFeaturePurchaseStylesheet.DescriptionFontSize;
            DescriptionText.TextColor = TemplateFeaturePurchaseStylesheet.FontColor;
            DescriptionText.FontAttributes = TemplateFeaturePurchaseStylesheet.DescriptionFontAttribute;

            OptionsTitle.Text = AppResources.PurchaseOptions;
            OptionsTitle.FontAttributes = TemplateFeaturePurchaseStylesheet.DescriptionTitleFontAttribute;
            OptionsTitle.FontFamily = TemplateFeaturePurchaseStylesheet.DescriptionTitleFont;
            OptionsTitle.FontSize = TemplateFeaturePurchaseStylesheet.DescriptionFontSize;
            OptionsTitle.TextColor = TemplateFeaturePurchaseStylesheet.FontColor;

            AvailablePointsTitleLabel.FontAttributes = TemplateFeaturePurchaseStylesheet.DescriptionFontAttribute;
            AvailablePointsLabel.FontAttributes = TemplateFeaturePurchaseStylesheet.DescriptionFontAttribute;
            CostLabel.FontAttributes = TemplateFeaturePurchaseStylesheet.DescriptionFontAttribute;
            CostTitleLabel.FontAttributes = TemplateFeaturePurchaseStylesheet.DescriptionFontAttribute;
            ResultLabel.FontAttributes = TemplateFeaturePurchaseStylesheet.TotalFontAttribute;
            ResultTitleLabel.FontAttributes = TemplateFeaturePurchaseStylesheet.TotalFontAttribute;

            // The two purchase buttons differ only in the AutoRedeem value they set, which
            // Purchase then copies onto the next screen.
            PurchaseRedeemButton.ClickedHandler = () =>
            {
                App.Tracker.RecordEvent(TrackingCategory, AnalyticsActions.Tapped, "PurchaseRedeem");

                AutoRedeem = true;
                this.Purchase();
            };

            PurchaseButton.ClickedHandler = () =>
            {
                App.Tracker.RecordEvent(TrackingCategory, AnalyticsActions.Tapped, "Purchase");

                AutoRedeem = false;
                this.Purchase();
            };
            // Cancel closes this page through its presenter, which matches the Modal presentation
            // style. With no PresentingPage, the tap is tracked and nothing else happens.
            CancelButton.ClickedHandler = () =>
            {
                App.Tracker.RecordEvent(TrackingCategory, AnalyticsActions.Tapped, "Cancel");

                if (PresentingPage != null)
                {
                    PresentingPage.DismissModalPage();
                }
            };
        }

        /// <summary>
        /// Picks the next screen from the parent Reward's Fulfillment: any value other than None
        /// leads to AddressPage, and None leads to ConfirmPage. It returns without doing anything
        /// when no item is selected (an option value that matches no option ID) or when the
        /// presenting page is not an IPagePresenter.
        /// </summary>
        public async void Purchase()
        {
            var selectedItem = GetSelectedItem ();
            if (selectedItem == null) {
                return;
            }

            var presenter = PresentingPage as IPagePresenter;
            if (presenter == null)
                return;

            IPresentationStyle viewPage = null;
            if (Reward.Fulfillment != FulfillmentRequirements.None) {
                viewPage = new AddressPage ();
            } else {
                viewPage = new ConfirmPage();
            }

            // Only a screen that implements IPurchaseScreen receives the selection.
            // GetSelectedItem and GetSelectedQuantity are called again here, so the latest picker
            // values are what gets passed on.
            var screen = viewPage as IPurchaseScreen;
            if (screen != null) {
                screen.Reward = GetSelectedItem ();
                screen.Quantity = GetSelectedQuantity ();
                screen.ShippingAddress = ShippingAddress;
                screen.AvailablePoints = AvailablePoints;
                screen.AutoRedeem = AutoRedeem;
            }
            if (viewPage != null) {
                presenter.PresentPage (viewPage);
            }
        }

        /// <summary>
        /// Requires Reward to be set. AvailablePoints defaults to 0, which disables both purchase
        /// buttons for any positive price.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (_loadedReward)
                return;
            _loadedReward = true;

            AvailableItem.SetRewardWithAvailablePoints(_reward, this.AvailablePoints, BadgeContentType.Price);

            bool hasTerms;
            // hasTerms reports whether the description already includes the terms. It decides
            // below whether a separate terms button is needed.
            DescriptionText.Text = _reward.DescriptionWithTerms(out hasTerms);
            AvailablePointsLabel.Text = AvailablePoints.ToString() + " " + AppResources.Points.ToLower();

            UpdatePointTabulation();

            // Compares against the parent reward's price, not a selected option's price. For
            // example, 80 points against a price of 100 disables both buttons.
            if (AvailablePoints < _reward.Price)
            {
                PurchaseButton.Enabled = false;
                PurchaseRedeemButton.Enabled = false;
            }

            // Only the first WebLink medium with a non-empty URI becomes the info button, and the
            // button is removed when there is none. When Media is null, InfoButton is left in
            // place without being formatted.
            if (_reward.Media != null)
            {
                var foundTermsLink = false;
                foreach (var currentMedia in _reward.Media)
                {
                    if ((currentMedia.MediaType == MediaType.WebLink) && !string.IsNullOrEmpty(currentMedia.Uri.ToString()))
                    {
                        foundTermsLink = true;

                        FormatButton(InfoButton, currentMedia.Name, currentMedia.Uri.ToString());
                        break;
                    }
                }
                if (!foundTermsLink)
                {
                    InfoButtonsStack.Children.Remove(InfoButton);
                }
            }

            if (!hasTerms)
            {
                // The terms URL template holds an #ITEMID# marker, which is replaced with the
                // reward's ID.
                var termsLink = ApiUrls.RewardTerms().ToString().Replace("#ITEMID#", _reward.ID);
                FormatButton(TermsButton, AppResources.ItemTermsButtonLabel, termsLink);
            }
            else
            {
                InfoButtonsStack.Children.Remove(TermsButton);
            }

            // Once both buttons have been removed, the empty row is removed from Stack as well.
            if (InfoButtonsStack.Children.Count == 0)
            {
                Stack.Children.Remove(InfoButtonsStack);
            }

            // Reading OptionPickerField here builds it on first access.
            if ((Reward.Options != null) && (Reward.Options.Count > 0))
            {
                OptionStack.Children.Add(OptionPickerField);
            }
            // When OptionStack holds only one child after the step above, the whole section is
            // removed from Stack.
            if (OptionStack.Children.Count == 1)
            {
                Stack.Children.Remove(OptionStack);
            }

            // A stock Quantity of -1 or below means no limit and is skipped, so only a stock of 0
            // disables purchasing. This check applies only to non-redeemable rewards.
            if (!_reward.IsRedeemable && _reward.Quantity > -1)
            {
                if (_reward.Quantity <= 0)
                {
                    PurchaseButton.Enabled = false;
                    PurchaseRedeemButton.Enabled = false;
                }
            }

            // A non-redeemable reward keeps only the plain purchase button, relabeled accordingly.
            if (!_reward.IsRedeemable)
            {
                ButtonStack.Children.Remove(PurchaseRedeemButton);
                PurchaseButtonLabel.Text = AppResources.Purchase;
            }

            ScrollView.FadeTo(1.0f, 250);
        }

        /// <summary>
        /// Shows the charge and the balance after it. For 500 points, a price of 120 and a quantity
        /// of 2, CostLabel reads "-240" and ResultLabel reads "260", each followed by the localized
        /// word for points. A negative result is displayed as it is.
        /// </summary>
        private void UpdatePointTabulation()
        {
            var selectedItem = GetSelectedItem();
            var cost = selectedItem.Price;
            var selectedQuantity = GetSelectedQuantity();
            CostLabel.Text = "-" + (cost * selectedQuantity) + " " + AppResources.Points.ToLower();
            ResultLabel.Text = (AvailablePoints - cost * selectedQuantity).ToString() + " " + AppResources.Points.ToLower();
        }

        /// <summary>
        /// With a non-empty option value, returns the option whose ID matches it ignoring case, or
        /// null when none matches. Otherwise returns Reward itself. Reading OptionPickerField
        /// creates the picker if needed.
        /// </summary>
        private RewardItem GetSelectedItem()
        {
            if (!string.IsNullOrEmpty(this.OptionPickerField.GetValue()))
            {
                return Reward.Options.Where(x => string.Equals(x.ID, this.OptionPickerField.GetValue(), StringComparison.CurrentCultureIgnoreCase)).FirstOrDefault();
            }

            return this.Reward;
        }

        /// <summary>
        /// Defaults to 1 when there is no quantity field or its value is empty. int.TryParse writes
        /// 0 into quantity when the text is not a number, so unparsable text yields 0 rather than
        /// 1.
        /// </summary>
        private int GetSelectedQuantity()
        {
            var quantity = 1;

            if ((QuantityProfileField != null) && !string.IsNullOrEmpty(QuantityProfileField.GetValue()))
            {
                int.TryParse(QuantityProfileField.GetValue(), out quantity);
            }
            return quantity;
        }

        private int GetMaxPurchasableQuantity()
        {
            // The price comes from the selected option, while the stock cap below reads the parent
            // Reward's Quantity.
            var selectedCost = GetSelectedItem().Price;
            // Integer division rounds down. For example, 250 points and a price of 100 give 2. A
            // stock Quantity of -1 or below is ignored, and any lower stock caps the result, so a
            // stock of 1 gives 1. A free reward is limited by its stock alone (one when unlimited).
            var maxQuantity = selectedCost > 0 ? (AvailablePoints / selectedCost) : Math.Max(Reward.Quantity, 1);
            if ((Reward.Quantity > -1) && (Reward.Quantity < maxQuantity))
            {
                return Reward.Quantity;
            }
            return maxQuantity;
        }

        PickerEntryView _quantityProfileField;
        /// <summary>
        /// Built on first access from NewQuantityField. When nothing can be afforded, it returns
        /// null and leaves the backing field unset, so the next access tries to build it again.
        /// Each value change logs the new value and recomputes the totals.
        /// </summary>
        PickerEntryView QuantityProfileField
        {
            get
            {
                if (_quantityProfileField == null)
                {
                    var profileField = NewQuantityField();
                    if (profileField == null)
                        return null;

                    _quantityProfileField = new PickerEntryView();
                    _quantityProfileField.HeightRequest = TemplateFeaturePurchaseStylesheet.FormValueHeight;
                    _quantityProfileField.ProfileField = profileField;
                    _quantityProfileField.ValueChangeHandler = (strValue) =>
                    {
                        App.LoggerService.WriteMessage(strValue);

                        UpdatePointTabulation();
                    };
                    FormattedEntryView(_quantityProfileField);
                }
                return _quantityProfileField;
            }
        }

        /// <summary>
        /// Offers every count from 1 up to GetMaxPurchasableQuantity, keyed by the number as text.
        /// A maximum of 3 gives the keys "1", "2" and "3", labeled "Quantity: 1" and so on. A
        /// maximum below 1 leaves the dictionary empty, and the method returns null. The field
        /// starts at "1".
        /// </summary>
        private ProfileField NewQuantityField()
        {
            var pairs = new Dictionary<string, string>();
            for (int i = 1; i <= GetMaxPurchasableQuantity(); i++)
            {
                pairs[i.ToString()] = AppResources.Quantity + ": " + i.ToString();
            }

            if (pairs.Count == 0)
                return null;

            var optionDef = new OptionProfileField()
            {
                Display = string.Empty,
                IsRequired = false,
                IsRequiredErrorMessage = "You must choose one",
                DisplayType = OptionDisplayType.DropDown,
                Pairs = pairs
            };
            return new ProfileField()
            {
                Definition = optionDef,
                Value = "1"
            };
        }

        PickerEntryView _optionPickerField;
        /// <summary>
        /// Created once on first access and seeded by NewOptionField. Choosing an option replaces
        /// the quantity field's choices, because the maximum depends on that option's price, and
        /// then refreshes the totals.
        /// </summary>
        PickerEntryView OptionPickerField
        {
            get
            {
                if (_optionPickerField == null)
                {
                    _optionPickerField = new PickerEntryView();
                    _optionPickerField.HeightRequest = TemplateFeaturePurchaseStylesheet.FormValueHeight;
                    _optionPickerField.ProfileField = NewOptionField();
                    FormattedEntryView(_optionPickerField);

                    // what to do when selected
                    _optionPickerField.ValueChangeHandler += (key) =>
                    {
                        QuantityProfileField.ProfileField = NewQuantityField();
                        UpdatePointTabulation();
                    };
                }
                return _optionPickerField;
            }
        }

        /// <summary>
        /// Keys are option IDs and labels are option names; a repeated ID keeps the last name. When
        /// options exist, the value is preset to the first option's ID. With no options, the pairs
        /// stay empty and no value is set.
        /// </summary>
        private ProfileField NewOptionField()
        {
            var optionDef = new OptionProfileField()
            {
                Display = string.Empty,
                IsRequired = false,
                IsRequiredErrorMessage = "You must choose one",
                DisplayType = OptionDisplayType.DropDown
            };
            var optionField = new ProfileField()
            {
                Definition = optionDef
            };

            var pairs = new Dictionary<string, string>();
            if ((Reward.Options != null) && (Reward.Options.Count > 0))
            {
                optionField.Value = Reward.Options[0].ID;
                foreach (var rewardItem in Reward.Options)
                {
                    pairs[rewardItem.ID] = rewardItem.Name;
                }
            }
            optionDef.Pairs = pairs;
            return optionField;
        }

        /// <summary>
        /// Applies this page's form colors and font to an entry view. It passes the background
        /// color for both color arguments, derives the font attribute from the font key, and
        /// returns the same view.
        /// </summary>
        IFormField FormattedEntryView(IFormField entryView)
        {
            entryView.FormatView(TemplateFeaturePurchaseStylesheet.FormFieldBackgroundColor, TemplateFeaturePurchaseStylesheet.FormFieldBackgroundColor,
                TemplateFeaturePurchaseStylesheet.FormFontColor, TemplateFeaturePurchaseStylesheet.FormFont,
                AppStylesheet.FontAttributeFromFontKey(TemplateFeaturePurchaseStylesheet.FormFont).ToString(),
                TemplateFeaturePurchaseStylesheet.FormFontSize);
            return entryView;
        }

        /// <summary>
        /// Styles an info-row button as an outline at half opacity. A tap handler is attached only
        /// for a non-empty, well-formed absolute URL. That handler opens the "WebPage" view from
        /// ViewFactory with the URL, titles it with the button text, and presents it modally from
        /// PresentingPage. For any other URL, no handler is set here.
        /// </summary>
        BadgedStateTextButton FormatButton(BadgedStateTextButton button, string text, string urlString)
        {
            button.GetBackingView().StrokeColor = TemplateFeaturePurchaseStylesheet.FontColor;
            button.GetBackingView().StrokeWidth = 1.0f;

            button.Label.StandardColor = TemplateFeaturePurchaseStylesheet.FontColor;
            button.Label.DepressedColor = TemplateFeaturePurchaseStylesheet.FontColor;
            button.Text = text;
            button.StandardBackgroundColor = Color.Transparent;
            button.DepressedBackgroundColor = Color.White;

            button.Opacity = 0.5f;
            if (!string.IsNullOrEmpty(urlString) && Uri.IsWellFormedUriString(urlString, UriKind.Absolute))
            {
                button.ClickedHandler = () =>
                {
                    var webPage = ViewFactory.GetViewWithType("WebPage") as IWebPagePresenter;
                    if (webPage != null)
                    {
                        webPage.UrlString = urlString;
                        var webContent = webPage as ContentPage;
                        if (webContent != null)
                        {
                            webContent.Title = text;
                        }
                        var modalPage = webPage as IModalPage;
                        if (modalPage != null)
                        {
                            this.PresentingPage.PresentModalPage(modalPage);
                        }
                    }
                };
            }

            return button;
        }

        /// <summary>
        /// Modal presentation, which is why Cancel closes the page through DismissModalPage.
        /// </summary>
        public override PresentationStyle PreferredPresentationStyle
        {
            get { return PresentationStyle.Modal; }
        }

        RewardItem _reward;
        /// <summary>
        /// Must be set before the page first appears, because OnAppearing and both pickers read it.
        /// </summary>
        public RewardItem Reward
        {
            get { return _reward; }
            set { _reward = value; }
        }
        /// <summary>
        /// The points the user can spend. They are compared against prices, used to cap the
        /// quantity and shown in the totals.
        /// </summary>
        public int AvailablePoints
        {
            get;
            set;
        }
        /// <summary>
        /// Part of the IPurchaseScreen contract; the live value on this page comes from
        /// GetSelectedQuantity.
        /// </summary>
        public int Quantity
        {
            get;
            set;
        }
        /// <summary>
        /// Passed unchanged to the next screen in Purchase.
        /// </summary>
        public Address ShippingAddress
        {
            get;
            set;
        }
        /// <summary>
        /// Set by whichever purchase button was tapped and forwarded to the next screen.
        /// </summary>
        public bool AutoRedeem
        {
            get;
            set;
        }
    }
}
