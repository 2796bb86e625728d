/*
 * Draws one member activity row: an icon on the left, a points badge on the right, and a timestamp
 * line above the activity name between them. Fonts and colours are read from
 * TemplateFeatureActivityStylesheet once, at construction. When the binding context becomes a
 * MemberActivity, the labels and icon are filled from it. LayoutChildren then measures the labels
 * and places the four children by setting their AbsoluteLayout bounds.
 */
using System;
using System.Globalization;

using Xamarin.Forms;

using ElteVan.Domain.DTO.User.V2;
using ElteVan.GUI.Helpers;
using ElteVan.GUI.Views;

namespace ElteVan.Template.Feature.Activity
{
	public partial class ActivityViewCellContent : ContentView
	{
		public ActivityViewCellContent () : base ()
		{
			InitializeComponent ();

			// set colors
			BackgroundColor = TemplateFeatureActivityStylesheet.CellBackgroundColor;

			// set fonts and font attributes
			TimestampLabel.FontFamily = TemplateFeatureActivityStylesheet.DateFont;
			TimestampLabel.FontAttributes = TemplateFeatureActivityStylesheet.DateFontAttribute;
			TimestampLabel.FontSize = TemplateFeatureActivityStylesheet.DateFontSize;
			TimestampLabel.TextColor = TemplateFeatureActivityStylesheet.FontColor;
			ActivityLabel.FontFamily = TemplateFeatureActivityStylesheet.DescriptionFont;
			ActivityLabel.FontAttributes = TemplateFeatureActivityStylesheet.DescriptionFontAttribute;
			ActivityLabel.FontSize = TemplateFeatureActivityStylesheet.ActivityFontSize;
			ActivityLabel.TextColor = TemplateFeatureActivityStylesheet.FontColor;
			PointLabel.FontFamily = TemplateFeatureActivityStylesheet.PointFont;
			PointLabel.FontAttributes = TemplateFeatureActivityStylesheet.PointFontAttribute;
			PointLabel.FontSize = TemplateFeatureActivityStylesheet.PointFontSize;
			PointLabel.TextColor = TemplateFeatureActivityStylesheet.FontColor;
		}

		protected override void LayoutChildren (double x, double y, double width, double height)
		{
			base.LayoutChildren (x, y, width, height);

			// compute content size
			Thickness margins = TemplateFeatureActivityStylesheet.ActivityCellMargin;
			double contentHeight = height - margins.Top - margins.Bottom;

			// layout icon
			Image icon = ActivityIcon;
			double icon_w = TemplateFeatureActivityStylesheet.ImageWidth;
			double spacing = TemplateFeatureActivityStylesheet.Spacing;
			Xamarin.Forms.AbsoluteLayout.SetLayoutBounds (icon, new Rectangle (margins.Left, margins.Top, icon_w, contentHeight));

			// layout points
			Label points = PointLabel;
			// The points label is measured against the full cell size and pinned to the right
			// margin, so its width sets how much room the text gets.
			SizeRequest pointsSize = points.Measure (width, height);
			double point_w = pointsSize.Request.Width;
			double point_x = width - margins.Right - point_w;
			Xamarin.Forms.AbsoluteLayout.SetLayoutBounds (points, new Rectangle (point_x, margins.Top, point_w, contentHeight));

			// compute text label width
			double text_w = width - margins.Left - margins.Right - 2.0 * spacing - point_w - icon_w;

			// measure date and activity text
			SizeRequest dateSize = TimestampLabel.Measure (text_w, contentHeight);
			// The activity label may only use the height the date line leaves.
			SizeRequest activitySize = ActivityLabel.Measure (text_w, contentHeight - dateSize.Request.Height);

			// compute positions
			double text_x = margins.Left + spacing + icon_w;
			// The two text lines are centred together vertically; content height 50 with lines of
			// 15 and 20 puts the date at 10 + (50 − 35) / 2 = 17.5 and the activity line directly
			// below it.
			double text_y = margins.Top + (contentHeight - dateSize.Request.Height - activitySize.Request.Height) / 2;
			Xamarin.Forms.AbsoluteLayout.SetLayoutBounds (TimestampLabel, new Rectangle (text_x, text_y, text_w, dateSize.Request.Height));
			Xamarin.Forms.AbsoluteLayout.SetLayoutBounds (ActivityLabel, new Rectangle (text_x, text_y + dateSize.Request.Height, text_w, activitySize.Request.Height));
		}

		protected override void OnBindingContextChanged ()
		{
			base.OnBindingContextChanged ();

			// If the context is not a MemberActivity, the labels and icon keep whatever they
			// showed before.
			if (BindingContext is MemberActivity) {
				var activity = BindingContext as MemberActivity;
				// compute localized (to our current time zone), short format date and time
				var theDate = new DateTime (activity.Timestamp.Ticks, DateTimeKind.Utc);
				DateTime localDate = TimeZoneInfo.ConvertTime (theDate, TimeZoneInfo.Local);
				string shortDate = localDate.ToString (CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);
				string shortTime = localDate.ToString (CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern);

				// set labels
				TimestampLabel.Text = shortDate + " | " + shortTime;
				ActivityLabel.Text = activity.Name;
				int activityPts = 0;
				// Only MemberPointsActivity carries points; any other activity counts as 0, which
				// hides the badge.
				if (activity as MemberPointsActivity != null) {

					activityPts = (activity as MemberPointsActivity).Points;
				}
				string pts = PointHelper.ConvertIntToStringWithNumberOfDigits (activityPts, 4);
				// Gains show with a leading "+" at full opacity, losses show the helper's text as
				// is at half opacity, and zero hides the label.
				if (activityPts != 0) {
					PointLabel.IsVisible = true;
					if (activityPts > 0) {
						PointLabel.Opacity = 1;
						PointLabel.Text = "+" + pts;
					} else {
						PointLabel.Opacity = 0.5;
						PointLabel.Text = pts;
					}
				} else {
					PointLabel.IsVisible = false;
				}

				// ManualAdjustment and CheckAdjustment share an icon; any type not listed gets the
				// general one.
				switch (activity.ActivityType) {
				case ActivityType.Keyword:
					ActivityIcon.Source = ImageSource.FromFile ("activitykeyword.png");
					break;
				case ActivityType.Scan:
					ActivityIcon.Source = ImageSource.FromFile ("activityscan.png");
					break;
				case ActivityType.Location:
					ActivityIcon.Source = ImageSource.FromFile ("activitylocation.png");
					break;
				case ActivityType.Joining:
					ActivityIcon.Source = ImageSource.FromFile ("activityjoin.png");
					break;
				case ActivityType.Purchase:
					ActivityIcon.Source = ImageSource.FromFile ("activitypurchase.png");
					break;
				case ActivityType.Redemption:
					ActivityIcon.Source = ImageSource.FromFile ("activityredeem.png");
					break;
				case ActivityType.ManualAdjustment:
					ActivityIcon.Source = ImageSource.FromFile ("activityadjust.png");
					break;
				case ActivityType.CheckAdjustment:
					ActivityIcon.Source = ImageSource.FromFile ("activityadjust.png");
					break;
				case ActivityType.Birthday:
					ActivityIcon.Source = ImageSource.FromFile ("activitygift.png");
					break;
				default:
					ActivityIcon.Source = ImageSource.FromFile ("activitygeneral.png");
					break;
				}
			}
		}
	}
}
