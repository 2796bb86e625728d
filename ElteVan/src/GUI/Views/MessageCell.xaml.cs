/*
 * Builds one message list row whose colours, fonts and sizes come from the static MessageCell
 * settings and whose children are placed by hand. The constructor styles each child once. It binds
 * the unread dot to the message's UnreadFlag and either drops the icon or gives it a fixed square
 * size. When the binding context becomes a V2 Message, the icon is loaded from that message's URL
 * or hidden. LayoutChildren then lays out the row: the icon at the left, the disclosure arrow at
 * the right, and the date, subject and content labels stacked in the width between them, with the
 * unread dot set against the date line.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Autofac;

using ElteVan.GUI.Services.Contracts;


namespace ElteVan.GUI.Views {
	public partial class MessageCellView : ContentView {
		public MessageCellView () {
			InitializeComponent ();

			Container.BackgroundColor = MessageCell.CellBackgroundColor;

			UnreadIndicator.BackgroundColor = MessageCell.UnreadIndicatorColor;
			UnreadIndicator.WidthRequest = MessageCell.UnreadIndicatorSize;
			UnreadIndicator.HeightRequest = MessageCell.UnreadIndicatorSize;
			// Width and height are equal, so a radius of half the size rounds the box into a
			// circle; a size of 10 gives a radius of 5.
			UnreadIndicator.CornerRadius = MessageCell.UnreadIndicatorSize / 2;

			// The dot's visibility follows UnreadFlag on whatever object becomes the binding
			// context.
			UnreadIndicator.SetBinding (RoundedBoxView.IsVisibleProperty, new Binding ("UnreadFlag", BindingMode.TwoWay));

			DateLabel.TextColor = MessageCell.TextColor;
			DateLabel.FontSize = MessageCell.DateFontSize;
			DateLabel.FontFamily = MessageCell.DateFont;
			DateLabel.FontAttributes = MessageCell.DateFontAttributes;

			SubjectLabel.TextColor = MessageCell.TextColor;
			SubjectLabel.FontSize = MessageCell.TitleFontSize;
			SubjectLabel.FontFamily = MessageCell.TitleFont;
			SubjectLabel.FontAttributes = MessageCell.TitleFontAttributes;

			ContentLabel.TextColor = MessageCell.TextColor;
			ContentLabel.FontSize = MessageCell.ContentFontSize;
			ContentLabel.FontFamily = MessageCell.DateFont;
			ContentLabel.FontAttributes = MessageCell.DateFontAttributes;

			if (!MessageCell.ShouldLayoutForImage) {
				// Once removed, the icon takes no space in the row. The else branch fixes its size
				// because LayoutChildren reads WidthRequest and HeightRequest for its bounds.
				Container.Children.Remove (Icon);
			} else {
				Icon.MinimumWidthRequest = MessageCell.IconSize;
				Icon.MinimumHeightRequest = MessageCell.IconSize;
				Icon.WidthRequest = MessageCell.IconSize;
				Icon.HeightRequest = MessageCell.IconSize;

				Icon.GetImage ().Aspect = Aspect.AspectFill;
			}
		}

		protected override void OnBindingContextChanged () {
			base.OnBindingContextChanged ();

			// Any other kind of context yields null here, and then the icon's visibility and
			// source are left unchanged.
			var message = this.BindingContext as Domain.DTO.Business.V2.Message;

			if (message != null) {
				// IconIsValid has already checked that the URL is absolute and well formed, so the
				// Uri constructor does not get an unparsable string.
				if (MessageCell.ShouldLayoutForImage && IconIsValid) {
					Icon.IsVisible = true;
					Icon.Source = ImageSource.FromUri (new Uri (message.IconURL));
				} else {
					Icon.IsVisible = false;
				}
			}
		}

		protected bool IconIsValid {
			get {
				var message = this.BindingContext as Domain.DTO.Business.V2.Message;

				// Null, empty and relative URLs all count as invalid.
				if (message != null && !string.IsNullOrEmpty(message.IconURL) && Uri.IsWellFormedUriString(message.IconURL, UriKind.Absolute)) {
					return true;
				}

				return false;
			}
		}

		protected override void LayoutChildren (double x, double y, double width, double height) {
			base.LayoutChildren (x, y, width, height);

			// The service is resolved from the app's container on every layout pass.
			var imageSizeService = App.Container.Resolve<IImageMeasurement>();

			var disclosureIndicatorSize = imageSizeService.GetImageSizeForResourceNamed("disclosure.png");

			// Thickness is a struct, so widening Left below changes only this local copy and not
			// the shared setting.
			var cellMargin = MessageCell.CellMargin;

			if (MessageCell.ShouldLayoutForImage) {
				AbsoluteLayout.SetLayoutBounds (Icon, new Rectangle (cellMargin.Left, cellMargin.Top, Icon.WidthRequest, Icon.HeightRequest));

				// With a left margin of 10, an icon of 40 and spacing of 8, the labels start at
				// 58.
				cellMargin.Left = cellMargin.Left + MessageCell.IconSize + MessageCell.Spacing;
			}

			var disclosureX = width - cellMargin.Right - disclosureIndicatorSize.Width;
			// The arrow is centred vertically; a row 80 high with a 13 high arrow puts it at y
			// 33.5.
			var disclosureY = (height - disclosureIndicatorSize.Height)/2;

			var disclosureWidth = disclosureIndicatorSize.Width;
			var disclosureHeight = disclosureIndicatorSize.Height;

			AbsoluteLayout.SetLayoutBounds (DisclosureImage, new Rectangle (disclosureX, disclosureY, disclosureWidth, disclosureHeight));

			// The label width, e.g. 320 - 58 - 10 - 8 - 12 = 232.
			var labelWidth = width - cellMargin.Left - cellMargin.Right - MessageCell.Spacing - disclosureIndicatorSize.Width;
			// The 1000 height is only an upper bound for measuring. The measured date height sets
			// where the subject starts and where the dot sits.
			var dateRequest = DateLabel.Measure (labelWidth, 1000);
			var subjectRequest = SubjectLabel.Measure (labelWidth, 1000);

			AbsoluteLayout.SetLayoutBounds (DateLabel, new Rectangle (cellMargin.Left, cellMargin.Top, labelWidth, dateRequest.Request.Height));
			AbsoluteLayout.SetLayoutBounds (SubjectLabel, new Rectangle (cellMargin.Left, cellMargin.Top + dateRequest.Request.Height, labelWidth, height - dateRequest.Request.Height - cellMargin.Top - cellMargin.Bottom));
			// Content starts below both the date and the subject, using both measured heights.
			AbsoluteLayout.SetLayoutBounds (ContentLabel, new Rectangle (cellMargin.Left, cellMargin.Top + dateRequest.Request.Height + subjectRequest.Request.Height, labelWidth, height - dateRequest.Request.Height - cellMargin.Top - cellMargin.Bottom));

			// This centres the dot on the date line: a top of 10, a date height of 20 and a size
			// of 8 give y 16.
			var indicatorY = cellMargin.Top + (dateRequest.Request.Height - MessageCell.UnreadIndicatorSize) / 2;
			var indicatorWidth = UnreadIndicator.WidthRequest;
			var indicatorHeight = UnreadIndicator.HeightRequest;

			double indicatorX;
			if (!MessageCell.UnreadIndicatorOnRight) {
				// This centres the dot in the left margin, for example (10 - 8) / 2 = 1.
				indicatorX = (cellMargin.Left - MessageCell.UnreadIndicatorSize) / 2;
			} else {
				// The dot is placed just past the measured width of the date text.
				indicatorX = cellMargin.Left + MessageCell.Spacing + dateRequest.Request.Width;
			}

			AbsoluteLayout.SetLayoutBounds (UnreadIndicator, new Rectangle (indicatorX, indicatorY, indicatorWidth, indicatorHeight));
		}
	}
}
