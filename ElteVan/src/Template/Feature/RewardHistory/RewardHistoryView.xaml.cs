/*
 * Content of one reward history row. The constructor styles the deal name, the date label and the
 * quantity badge from the stylesheet. OnBindingContextChanged fills them from a RewardHistory
 * item. LayoutChildren places them by hand: the two text lines sit on the left as a vertically
 * centred block, and a disabled badge button showing the quantity sits right-aligned and
 * vertically centred.
 */
using System.Globalization;
using ElteVan.Domain.DTO.Business.V2;
using ElteVan.GUI.Helpers;
using ElteVan.GUI.Views;
using ElteVan.Mobile.Localization;
using Xamarin.Forms;

namespace ElteVan.Template.Feature.RewardHistory
{
	public partial class RewardHistoryView : ContentView
	{
		public RewardHistoryView ()
		{
			InitializeComponent ();

			BackgroundColor = TemplateFeatureRewardHistoryStylesheet.BackgroundColor;

			DealName.FontSize = TemplateFeatureRewardHistoryStylesheet.DealNameFontSize;
			DealName.FontFamily = TemplateFeatureRewardHistoryStylesheet.DealNameFont;
			DealName.FontAttributes = TemplateFeatureRewardHistoryStylesheet.DealNameFontAttribute;
			DealName.TextColor = TemplateFeatureRewardHistoryStylesheet.FontColor;

			RedeemedOrExpired.FontSize = TemplateFeatureRewardHistoryStylesheet.DateFontSize;
			RedeemedOrExpired.FontFamily = TemplateFeatureRewardHistoryStylesheet.DateFont;
			RedeemedOrExpired.FontAttributes = TemplateFeatureRewardHistoryStylesheet.DateFontAttribute;
			RedeemedOrExpired.TextColor = TemplateFeatureRewardHistoryStylesheet.FontColor;

			QuantityBadge.FontFamily = TemplateFeatureRewardHistoryStylesheet.QuantityBadgeFont;
			QuantityBadge.FontAttributes = TemplateFeatureRewardHistoryStylesheet.QuantityBadgeFontAttributes;
			QuantityBadge.StandardColor = TemplateFeatureRewardHistoryStylesheet.QuantityBadgeTextColor;
			QuantityBadgeButton.StandardBackgroundColor = TemplateFeatureRewardHistoryStylesheet.QuantityButtonColor;
			// The quantity button only displays a number, so it is disabled.
			QuantityBadgeButton.Enabled = false;
		}

		protected override void LayoutChildren (double x, double y, double width, double height)
		{
			base.LayoutChildren (x, y, width, height);

			var _margins = TemplateFeatureRewardHistoryStylesheet.RewardHistoryCellMargin;
			var _spacing = TemplateFeatureRewardHistoryStylesheet.Spacing;

			var height_without_margins = height - _margins.Top - _margins.Bottom;
			var width_without_margins = width - _margins.Left - _margins.Right;

			var button_height = height_without_margins;
			// Text width reserves a square as tall as the inner height, plus two spacings. For
			// example, width 320 with 10+10 margins, height 80 with 5+5 margins, and spacing 8
			// gives a square of 70 and text width 300 - 70 - 16 = 214.
			var text_width = width_without_margins - button_height - _spacing * 2;

			var dealNameSize = DealName.Measure (width, height);
			var redeemedOrExpiredSize = RedeemedOrExpired.Measure (width, height);
			var quantityBadgeSize = QuantityBadge.Measure (text_width, button_height);

			// This centres the stacked pair of labels. For example, height 100 with label heights
			// 20 and 16 gives text_y = (100 - 36) / 2 = 32.
			var text_y = (height - dealNameSize.Request.Height - redeemedOrExpiredSize.Request.Height) / 2;

			QuantityBadgeButton.HeightRequest = AppStylesheet.ButtonHeight;
			// The measured text width is padded by the gap between button height and text height,
			// so the horizontal padding equals the vertical padding. For example, text 12x16 with
			// ButtonHeight 40 gives 12 + 24 = 36.
			QuantityBadgeButton.WidthRequest = quantityBadgeSize.Request.Width + (AppStylesheet.ButtonHeight - quantityBadgeSize.Request.Height);

			// The button's own badge is hidden again on every layout pass.
			QuantityBadgeButton.GetBadge ().IsVisible = false;

			AbsoluteLayout.SetLayoutBounds (DealName, new Rectangle (_margins.Left, text_y, text_width, dealNameSize.Request.Height));
			AbsoluteLayout.SetLayoutBounds (RedeemedOrExpired, new Rectangle (_margins.Left, text_y + dealNameSize.Request.Height, text_width, redeemedOrExpiredSize.Request.Height));

			// The button's right edge meets the right margin, and AutoSize lets it take its
			// Width/HeightRequest.
			AbsoluteLayout.SetLayoutBounds (QuantityBadgeButton, new Rectangle (width - _margins.Right - QuantityBadgeButton.WidthRequest, 
				(height - QuantityBadgeButton.HeightRequest) / 2,
				AbsoluteLayout.AutoSize,
				AbsoluteLayout.AutoSize));
		}

		protected override void OnBindingContextChanged ()
		{
			base.OnBindingContextChanged ();
				
			var rewardHistory = this.BindingContext as global::ElteVan.Domain.DTO.Business.V2.RewardHistory;

			// A null or non-RewardHistory context leaves the previous text in place.
			if (rewardHistory != null) {
				DealName.Text = rewardHistory.DealName;
				QuantityBadge.Text = rewardHistory.Quantity.ToString();

				var redeemedOrExpired = string.Empty;

				// Raffles show Ended whatever WasRedeemed holds; for other items, WasRedeemed
				// picks between Expired and Redeemed.
				if (rewardHistory.IsRaffle) {
					// Raffle always exprired
					redeemedOrExpired = AppResources.Ended;
				} else if (!rewardHistory.WasRedeemed) {
					redeemedOrExpired = AppResources.Expired;
				} else {
					redeemedOrExpired = AppResources.Redeemed;
				}

				// One date field serves as either the redemption date or the expiry date. It is
				// converted from UTC to local time and then formatted with the current culture's
				// short date pattern.
				var localizedTime = DateHelper.ConvertUTCToLocalDateTime (rewardHistory.RedeemOrExpirationDate);

				var dateString = localizedTime.ToString (CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);

				RedeemedOrExpired.Text = string.Format ("{0}: {1}", redeemedOrExpired, dateString);
			}
		}
	}
}
