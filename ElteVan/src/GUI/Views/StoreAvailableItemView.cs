/*
 * Lays out one store item inside an AbsoluteLayout. SetRewardWithAvailablePoints fills the image,
 * the label and the badge, then asks for a new layout. LayoutChildren sizes the label first, and
 * the image takes whatever height is left. The badge colours are read only during that set call,
 * so changing BadgeColor or InsufficientBadgeColor afterwards has no effect until the item is set
 * again.
 */
using ElteVan.Domain.DTO.Business.V2;
using ElteVan.GUI.Models;
using Xamarin.Forms;

namespace ElteVan.GUI.Views
{
	/// <summary>
	/// One store item: its first image, its name under it (at most MaxTextBoxHeight high) and a
	/// round badge in the top right corner with the price, the quantity or a disclosure mark. The
	/// badge takes InsufficientBadgeColor when the item costs more than the available points.
	/// </summary>
	public class StoreAvailableItemView : ContentView
	{
		readonly AbsoluteLayout _layout = new AbsoluteLayout ();
		readonly Image _image = new Image { Aspect = Aspect.AspectFit };
		readonly Label _label = new Label { HorizontalTextAlignment = TextAlignment.Center, LineBreakMode = LineBreakMode.TailTruncation };
		readonly RoundedPointBadge _badge = new RoundedPointBadge ();

		public StoreAvailableItemView ()
		{
			_layout.Children.Add (_image);
			_layout.Children.Add (_label);
			// The badge is added last so that it is drawn over the image's corner.
			_layout.Children.Add (_badge);
			Content = _layout;
		}

		public BaseItem Reward { get; private set; }
		public int AvailablePoints { get; private set; }
		public double MaxTextBoxHeight { get; set; }
		public double BadgeXOffset { get; set; }
		public double BadgeYOffset { get; set; }
		public Color BadgeColor { get; set; }
		public Color InsufficientBadgeColor { get; set; }

		public Label GetLabel ()
		{
			return _label;
		}

		public Label GetPointsLabel ()
		{
			return _badge.Label;
		}

		public void SetRewardWithAvailablePoints (BaseItem reward, int availablePoints, BadgeContentType badgeType)
		{
			Reward = reward;
			AvailablePoints = availablePoints;
			// A null reward clears the name and hides the badge, because badgeText stays null.
			_label.Text = reward == null ? null : reward.Name;

			Media image = null;
			if (reward != null && reward.Media != null)
				image = reward.Media.Find (m => m.MediaType == MediaType.Image && m.Uri != null);
			_image.Source = image != null ? new UriImageSource { Uri = image.Uri } : (ImageSource)new FileImageSource { File = "storedefault.png" };

			string badgeText = null;
			if (reward != null) {
				// Price and PointsRequired both show the price. Any other badge type leaves
				// badgeText null, which hides the badge.
				if (badgeType == BadgeContentType.Price || badgeType == BadgeContentType.PointsRequired)
					badgeText = reward.Price.ToString ();
				else if (badgeType == BadgeContentType.Quantity)
					badgeText = reward.Quantity.ToString ();
				else if (badgeType == BadgeContentType.Disclosure)
					badgeText = ">";
			}
			_badge.Label.Text = badgeText;
			_badge.IsVisible = badgeText != null;
			// With a price of 500 and 300 points available, the badge takes the insufficient
			// colour. With a price of exactly 300 it keeps BadgeColor.
			_badge.Background.Color = reward != null && reward.Price > availablePoints ? InsufficientBadgeColor : BadgeColor;
			InvalidateLayout ();
		}

		protected override void LayoutChildren (double x, double y, double width, double height)
		{
			// When MaxTextBoxHeight is positive, the label is measured against it and then
			// clamped. For a height of 200, a maximum of 40 and a measured 60, the label gets 40
			// and the image gets 160.
			var textHeight = _label.Measure (width, MaxTextBoxHeight > 0 ? MaxTextBoxHeight : height).Request.Height;
			if (MaxTextBoxHeight > 0 && textHeight > MaxTextBoxHeight)
				textHeight = MaxTextBoxHeight;
			// The badge is a square a quarter of the height, capped at 44: a height of 120 gives
			// 30, and a height of 400 gives 44.
			var badgeSize = System.Math.Min (44, height / 4);

			AbsoluteLayout.SetLayoutBounds (_image, new Rectangle (0, 0, width, height - textHeight));
			AbsoluteLayout.SetLayoutBounds (_label, new Rectangle (0, height - textHeight, width, textHeight));
			// The badge is inset BadgeXOffset from the right edge and BadgeYOffset from the top.
			AbsoluteLayout.SetLayoutBounds (_badge, new Rectangle (width - badgeSize - BadgeXOffset, BadgeYOffset, badgeSize, badgeSize));
			base.LayoutChildren (x, y, width, height);
		}
	}
}
