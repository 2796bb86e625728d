/*
 * Shows one purchased reward as a store list row: an image, the reward name and expiry on the
 * left, and a redeem button with a quantity badge on the right. The row is filled from the
 * StoreCellModel bound as its BindingContext each time that context changes. Tapping the button
 * reads the same model to open the redeem screen through the model's page presenter.
 * LayoutChildren places the image, button and labels by hand on each pass, measuring the labels
 * against the space left after margins, image and button.
 */
using Xamarin.Forms;
using ElteVan.GUI.Models;
using ElteVan.GUI.Contracts;
using ElteVan.GUI.Views;
using ElteVan.Domain.DTO.Business.V2;
using Xamarin.Forms.Xaml;
using System;
using ElteVan.Mobile.Localization;
using ElteVan.GUI.Helpers;
using System.Globalization;

namespace ElteVan.Template.Feature.BasicStore
{
	public partial class StorePurchasedCellView : ContentView
	{
        /// <summary>
        /// Category string sent with the redeem tap event to App.Tracker.
        /// </summary>
        public static readonly string TrackingCategory = "StorePage";
        /// <summary>
        /// Horizontal gap between the image and the text, and between the text and the button.
        /// </summary>
        private static double Spacing = 10;

        public StorePurchasedCellView ()
		{
			InitializeComponent ();

            HeightRequest = TemplateFeatureBasicStoreStylesheet.PurchasedCellHeight;
            RewardLabel.FontAttributes = TemplateFeatureBasicStoreStylesheet.PurchasedCellFontAttribute;
            ExpireLabel.FontAttributes = TemplateFeatureBasicStoreStylesheet.PurchasedCellExpireFontAttribute;
            // Badge styling is set once here; its visibility and text change per reward in
            // OnBindingContextChanged.
            RedeemButton.GetBadge().BadgeColor = TemplateFeatureBasicStoreStylesheet.BadgeColor;
            RedeemButton.GetBadge().GetLabel().FontFamily = TemplateFeatureBasicStoreStylesheet.BadgeFont;
            RedeemButton.GetBadge().GetLabel().FontAttributes = TemplateFeatureBasicStoreStylesheet.BadgeFontAttribute;
            RedeemButton.GetBadge().GetLabel().FontSize = TemplateFeatureBasicStoreStylesheet.BadgeFontSize;
            RedeemButton.GetBadge().IsVisible = false;

            // A tap does nothing without a bound model and reward, and only logs a message for a
            // reward that can't be redeemed. Otherwise, when PagePresenter is a ContentPage, the
            // view named "RedeemPage" is fetched, given the reward ID and presented through that
            // same presenter.
            RedeemButton.ClickedHandler = delegate
            {
                var storeCellModel = BindingContext as StoreCellModel;

                if (storeCellModel == null || storeCellModel.Reward == null)
                {
                    return;
                }

                // If the reward isnt redeemable, do not redeem it
                if (!storeCellModel.Reward.IsRedeemable)
                {
                    App.LoggerService.WriteMessage ("REWARD NOT REDEEMABLE");
                    return;
                }

                var pageHost = storeCellModel.PagePresenter as ContentPage;

                if (pageHost != null && storeCellModel.Reward != null)
                {
                    var redeemPage = ViewFactory.GetViewWithType("RedeemPage") as IRedeemScreen;

                    if (redeemPage != null)
                    {
                        App.Tracker.RecordEvent(TrackingCategory, AnalyticsActions.Tapped, "RedeemReward", 0);
                        redeemPage.RewardID = storeCellModel.Reward.ID;

                        var nextScreen = redeemPage as IPresentationStyle;

                        if (pageHost != null)
                        {
                            storeCellModel.PagePresenter.PresentPage(nextScreen);
                        }
                    }
                }
            };
		}

        public BadgedStateButton GetButton() 
        {
            return RedeemButton;
        }

        protected override void OnBindingContextChanged() 
        {
            base.OnBindingContextChanged();

            var cellModel = BindingContext as StoreCellModel;

            // Only models of the purchased-reward type that hold a PurchasedReward update the row;
            // any other context leaves the labels and image as they were.
            if (cellModel != null && cellModel.Type == StoreCellModelType.PurchasedReward)
            {
                var reward = cellModel.Reward as PurchasedReward;

                if (reward == null) {
                    return;
                }

                RewardLabel.Text = reward.Name;

                // Ajust image
                if (reward.Media != null && reward.Media.Count > 0)
                {
                    Media firstImageMedia = null;

                    // Takes the first media item of image type; when there is none, or the list is
                    // empty or null, the bundled storedefault.png is shown.
                    foreach (Media m in reward.Media)
                    {
                        if (m.MediaType == MediaType.Image)
                        {
                            firstImageMedia = m;
                            break;
                        }
                    }

                    if (firstImageMedia != null)
                    {
                        Image.Source = new UriImageSource { Uri = firstImageMedia.Uri };
                    }
                    else
                    {
                        Image.Source = new FileImageSource { File = "storedefault.png" };
                    }
                }
                else
                {
                    Image.Source = new FileImageSource { File = "storedefault.png" };
                }

                // With no expiry date the label is cleared, so a recycled cell does not keep the
                // previous reward's expiry text.
                if(reward.ExpireDate.HasValue != false)
                {
                    var date = DateHelper.ConvertUTCToLocalDateTime(reward.ExpireDate.Value);
                    var sDate = date.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);
                    // Spaces are removed from the time, so a pattern such as "h:mm tt" yields
                    // "3:45PM" rather than "3:45 PM".
                    var sTime = date.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern).Replace(" ", string.Empty);
                    ExpireLabel.Text = string.Format("{0}: {1} {2}", AppResources.Expires, sDate, sTime);
                }
                else
                {
                    ExpireLabel.Text = string.Empty;
                }

                if (reward.IsRedeemable)
                {
                    ButtonLabel.Text = AppResources.Redeem;
                    RedeemButton.Enabled = true;

                    // The badge shows only for quantities above one: 3 shows "3", while 1 hides
                    // the badge. Every branch sets visibility, so a rebound row never keeps a
                    // previous badge.
                    if(reward.Quantity  > 1 ) 
                    {
                        RedeemButton.GetBadge().IsVisible = true;
                        RedeemButton.BadgeText = reward.Quantity.ToString();
                    }
                    else 
                    {
                        RedeemButton.GetBadge().IsVisible = false;
                    }

                }
                else
                {
                    // A reward that can't be redeemed shows its quantity as the button text and
                    // disables the button.
                    ButtonLabel.Text = reward.Quantity.ToString();
                    RedeemButton.GetBadge().IsVisible = false;
                    RedeemButton.Enabled = false;
                }
            }
        }

        protected override void LayoutChildren (double x, double y, double width, double height)
        {
            base.LayoutChildren (x, y, width, height);

            var margin = TemplateFeatureBasicStoreStylesheet.PurchasedCellMargin;

            // Image positioning
            double imageWidth = width - margin.Left - margin.Right;
            // imageWidth starts as the width inside the left and right margins and later becomes
            // the text width; imageHeight is the height inside the top and bottom margins.
            double imageHeight = height - margin.Bottom - margin.Top;
            double imageSize = TemplateFeatureBasicStoreStylesheet.PurchasedCellImageSize;

            // Caps the image at the inner height. With a row height of 80 and margins of 5, a
            // configured size of 90 becomes 70 and is centered at y 5.
            if (imageSize > imageHeight)
            {
                imageSize = imageHeight;
            }

            double x1 = margin.Left;
            double y1 = (height - imageSize) / 2;

            AbsoluteLayout.SetLayoutBounds (Image, new Rectangle (x1, y1, imageSize, imageSize));

            // Button positioning
            var buttonSize = ButtonLabel.Measure(imageWidth, imageHeight);

            RedeemButton.HeightRequest = AppStylesheet.ButtonHeight;
            // The button's width gets the same padding as its height: a 60 by 20 label in a
            // 44-high button gives a width of 84, leaving 12 on each side.
            RedeemButton.WidthRequest = buttonSize.Request.Width + (AppStylesheet.ButtonHeight - buttonSize.Request.Height);
            x1 = width - margin.Right - RedeemButton.WidthRequest;
            y1 = (height - RedeemButton.HeightRequest) / 2;

            AbsoluteLayout.SetLayoutBounds (RedeemButton, new Rectangle (x1, y1, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));


            // Text positioning
            imageWidth = imageWidth - RedeemButton.WidthRequest - imageSize - (2 * Spacing);
            // The text width is what remains after the measurements above. For example, a row
            // width of 375 gives an inner width of 335; minus 84 for the button, 70 for the image
            // and 20 for two gaps, that leaves 161.
            var nameSize = RewardLabel.Measure (imageWidth, imageHeight);
            var expireSize = ExpireLabel.Measure (imageWidth, imageHeight);
            double t_height = nameSize.Request.Height + expireSize.Request.Height;

            // The text starts after the margin, the image and one gap, e.g. 20 + 70 + 10 = 100.
            x1 = margin.Left + imageSize + Spacing;
            // Name and expiry are stacked and centered as one block, with the expiry starting just
            // below the name's measured height.
            y1 = (height - t_height) / 2;

            AbsoluteLayout.SetLayoutBounds (RewardLabel, new Rectangle (x1, y1, imageWidth, AbsoluteLayout.AutoSize));
            AbsoluteLayout.SetLayoutBounds (ExpireLabel, new Rectangle (x1, y1 + nameSize.Request.Height, imageWidth, AbsoluteLayout.AutoSize));
        }
    }
}
