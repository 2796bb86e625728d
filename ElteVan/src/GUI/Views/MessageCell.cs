/*
 * Shows one inbox message as a list cell whose height is worked out ahead of time from measured
 * text rather than from layout. Static style properties fill in a stylesheet or fixed default on
 * first read and are shared by every cell. Each time a Message is bound, the cell rebuilds its
 * delete menu item on iPhone. It then measures the date, title and preview against the width left
 * after margins, spacing, chevron and any icon, and sets Height from the sum. Choosing delete
 * records an analytics event, calls the static Delete callback and sends the message ID through
 * MessagingCenter.
 */
using System;
using ElteVan.Domain.DTO.Business.V2;
using ElteVan.Domain.DTO.User.V2;
using ElteVan.GUI.Models;
using Xamarin.Forms;
using Autofac;
using ElteVan.GUI.Services.Contracts;

namespace ElteVan.GUI.Views
{
    public class MessageCell : ConfigurableViewCell
    {
        /// <summary>
        /// Category passed to App.Tracker.RecordEvent when a delete is chosen.
        /// </summary>
        public static readonly string TrackingCategory = "MessagesPage";

        public static readonly double Spacing = 10d;

        private static bool _shouldLayoutForImage = false;

        /// <summary>
        /// In these nullable backing fields, null means not set yet; the matching getter stores a
        /// default on its first read and returns it from then on.
        /// </summary>
        private static Color? _cellBackgroundColor;
        private static Thickness? _cellMargin;

        private static Color? _unreadIndicatorColor;
        private static double? _unreadIndicatorSize;

        private static Color? _textColor;

        private static string _dateFont;
        private static FontAttributes? _dateFontAttributes;
        private static double? _dateFontSize;

        private static string _titleFont;
        private static FontAttributes? _titleFontAttributes;
        private static double? _titleFontSize;

        private static double? _iconSize;
        private static double? _contentFontSize;

        /// <summary>
        /// Static callback given the bound Message when a delete is chosen. It may stay null, and
        /// then only the analytics event and the MessagingCenter message happen.
        /// </summary>
        public static Action<Message> Delete { get; set; }

        public static bool UnreadIndicatorOnRight { get; set; }

        /// <summary>
        /// Setting true also forces UnreadIndicatorOnRight to true. Setting false leaves
        /// UnreadIndicatorOnRight as it was.
        /// </summary>
        public static bool ShouldLayoutForImage
        {
            get
            {
                return _shouldLayoutForImage;
            }
            set
            {
                if (value == true)
                {
                    UnreadIndicatorOnRight = true;
                }

                _shouldLayoutForImage = value;
            }
        }

        /// <summary>
        /// Reading CellView here creates the MessageCellView, so View is set before the cell is
        /// first bound.
        /// </summary>
        public MessageCell()
        {
            View = CellView;
            SelectionStyle = ConfigurableCellSelectionStyle.Default;
        }

        /// <summary>
        /// The default comes from AppStylesheet on first read and is then kept in the static field.
        /// A later set changes the value for every cell that reads it afterwards.
        /// </summary>
        public static Color CellBackgroundColor
        {
            get
            {
                if (!_cellBackgroundColor.HasValue)
                {
                    _cellBackgroundColor = AppStylesheet.DefaultBackgroundColor;
                }
                return _cellBackgroundColor.Value;
            }
            set
            {
                _cellBackgroundColor = value;
            }
        }

        /// <summary>
        /// The default is 30 on the left and 10 elsewhere. Left and right narrow the text width,
        /// and top and bottom are added to the cell height.
        /// </summary>
        public static Thickness CellMargin
        {
            get
            {
                if (!_cellMargin.HasValue)
                {
                    _cellMargin = new Thickness(30, 10, 10, 10);
                }
                return _cellMargin.Value;
            }
            set
            {
                _cellMargin = value;
            }
        }

        public static Color UnreadIndicatorColor
        {
            get
            {
                if (!_unreadIndicatorColor.HasValue)
                {
                    _unreadIndicatorColor = AppStylesheet.PrimaryAccentColor;
                }
                return _unreadIndicatorColor.Value;
            }
            set
            {
                _unreadIndicatorColor = value;
            }
        }

        public static double UnreadIndicatorSize
        {
            get
            {
                if (!_unreadIndicatorSize.HasValue)
                {
                    _unreadIndicatorSize = 10;
                }
                return _unreadIndicatorSize.Value;
            }
            set
            {
                _unreadIndicatorSize = value;
            }
        }

        public static Color TextColor
        {
            get
            {
                if (!_textColor.HasValue)
                {
                    _textColor = AppStylesheet.DarkFontColor;
                }
                return _textColor.Value;
            }
            set
            {
                _textColor = value;
            }
        }

        /// <summary>
        /// This checks IsNullOrEmpty rather than HasValue, so assigning null or an empty string
        /// makes the next read fall back to the stylesheet's Regular font.
        /// </summary>
        public static string DateFont
        {
            get
            {
                if (string.IsNullOrEmpty(_dateFont))
                {
                    _dateFont = AppStylesheet.FontFromKey("Regular");
                }
                return _dateFont;
            }
            set
            {
                _dateFont = value;
            }
        }

        public static FontAttributes DateFontAttributes
        {
            get
            {
                if (!_dateFontAttributes.HasValue)
                {
                    _dateFontAttributes = AppStylesheet.FontAttributeFromFontKey("Regular");
                }
                return _dateFontAttributes.Value;
            }
            set
            {
                _dateFontAttributes = value;
            }
        }

        public static double DateFontSize
        {
            get
            {
                if (!_dateFontSize.HasValue)
                {
                    _dateFontSize = 14;
                }
                return _dateFontSize.Value;
            }
            set
            {
                _dateFontSize = value;
            }
        }

        public static string TitleFont
        {
            get
            {
                if (string.IsNullOrEmpty(_titleFont))
                {
                    _titleFont = AppStylesheet.FontFromKey("Bold");
                }
                return _titleFont;
            }
            set
            {
                _titleFont = value;
            }
        }

        public static FontAttributes TitleFontAttributes
        {
            get
            {
                if (!_titleFontAttributes.HasValue)
                {
                    _titleFontAttributes = AppStylesheet.FontAttributeFromFontKey("Bold");
                }
                return _titleFontAttributes.Value;
            }
            set
            {
                _titleFontAttributes = value;
            }
        }

        public static double TitleFontSize
        {
            get
            {
                if (!_titleFontSize.HasValue)
                {
                    _titleFontSize = 18;
                }
                return _titleFontSize.Value;
            }
            set
            {
                _titleFontSize = value;
            }
        }

        /// <summary>
        /// When ShouldLayoutForImage is true, this size narrows the text width by Spacing plus this
        /// value and sets the minimum cell height.
        /// </summary>
        public static double IconSize
        {
            get
            {
                if (!_iconSize.HasValue)
                {
                    _iconSize = 50;
                }
                return _iconSize.Value;
            }
            set
            {
                _iconSize = value;
            }
        }

        public static double ContentFontSize
        {
            get
            {
                if (!_contentFontSize.HasValue)
                {
                    _contentFontSize = 14;
                }
                return _contentFontSize.Value;
            }
            set
            {
                _contentFontSize = value;
            }
        }

        MessageCellView _cellView;
        protected MessageCellView CellView
        {
            get
            {
                if (_cellView == null)
                {
                    _cellView = new MessageCellView();
                }
                return _cellView;
            }
        }

        /// <summary>
        /// Runs each time the cell gets a new binding context, including when a list reuses it, so
        /// the menu and height are recomputed here.
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Old menu items are unhooked from DeleteAction and removed, so a rebound cell ends up
            // with only the one delete item added below, not one per earlier binding.
            if (ContextActions != null && ContextActions.Count > 0)
            {
                foreach (var item in ContextActions)
                {
                    item.Clicked -= DeleteAction;
                }
                ContextActions.Clear();
            }

        	// These stay null except on iPhone, where they take TitleFont and DateFont. Either way
        	// they are passed unchanged to the measurement calls below.
        	string titleFont = null;
        	string contentFont = null;

			var deviceInfoService = App.Container.Resolve<IDeviceInfo>();
			var deviceType = deviceInfoService.GetDeviceType();

        	// Only iPhone gets a delete context action; on other devices the cell has no context
        	// actions after this method.
        	if (deviceType == DeviceType.IPhone)
			{
				//just for iphone for now
				var deleteAction = new MenuItem { Text = Mobile.Localization.AppResources.Delete, IsDestructive = true };
				deleteAction.Clicked += DeleteAction;
				ContextActions.Add(deleteAction);

				titleFont = TitleFont;
				contentFont = DateFont;

			}

			// These stay zero when the context is not a Message, leaving Height at the vertical
			// margins plus one.
			var dateHeight = 0d;
			var titleHeight = 0d;
			var contentHeight = 0d;

			var cellMargin = CellMargin;


			var message = BindingContext as Message;
			if (message != null)
			{
				var screenSizeService = App.Container.Resolve<IScreenSize>();
				var displayWidth = screenSizeService.GetScaledScreenSize().Width;

				var imageSizeService = App.Container.Resolve<IImageMeasurement>();
				var chevronWidth = imageSizeService.GetImageSizeForResourceNamed("disclosure.png").Width;

				// This is the width left for text. For example, a 375-wide display, the default 30
				// and 10 side margins, Spacing 10 and an 8-wide chevron give 375 - 30 - 10 - 10 -
				// 8 = 317.
				var contentWidth = displayWidth - cellMargin.Left - cellMargin.Right - Spacing - chevronWidth;

				// When the text sits beside an icon, a further Spacing plus IconSize is removed:
				// 317 - (10 + 50) = 257 with the defaults.
				if (ShouldLayoutForImage)
				{
					//layout image and view horizontally
					contentWidth -= Spacing + IconSize;
				}

				var measurementService = App.Container.Resolve<ITextMeasurement>();

				// The date is measured as yy-MM-dd text with contentFont, and the preview below is
				// measured with that same font variable.
				dateHeight = measurementService.MeasureTextSize(message.MessageDate.ToString("yy-MM-dd"), contentWidth, DateFontSize, contentFont).Height;
				titleHeight = measurementService.MeasureTextSize(message.Title, contentWidth, TitleFontSize, titleFont).Height;

				if (!string.IsNullOrEmpty(message.Preview))
				{
					contentHeight = measurementService.MeasureTextSize(message.Preview, contentWidth, ContentFontSize, contentFont).Height;
				}
			}

			// For example, margins of 10 + 10, a date of 17, a title of 22 and no preview give 59.
			var cellHeight = cellMargin.Top + cellMargin.Bottom +
							dateHeight + titleHeight + contentHeight;

			// With an icon, the height is raised to at least IconSize plus the vertical margins.
			// With the defaults that is 50 + 10 + 10 = 70, so the 59 above becomes 70.
			if (ShouldLayoutForImage)
			{
				//let the label define the height of the cell
				//but make sure it's at least as high as the image view
				if (cellHeight < IconSize + CellMargin.Top + CellMargin.Bottom)
				{
					cellHeight = IconSize + CellMargin.Top + CellMargin.Bottom;
				}
			}

			// In the example above, Height ends up as 71.
			Height = cellHeight + 1;//+1 in case it rounds down, we won't show all content
           
        }

        /// <summary>
        /// Handler for the iPhone delete menu item. It does nothing if the cell is not bound to a
        /// Message at that moment.
        /// </summary>
        protected void DeleteAction(object sender, EventArgs e)
        {
            var message = BindingContext as Message;
            if (message != null)
            {
	            var gestureAction = "DeleteGesture";
				var deviceInfoService = App.Container.Resolve<IDeviceInfo>();
				var deviceType = deviceInfoService.GetDeviceType();

				// The analytics action name depends on the device: Swipe on iPhone, LongPress on
				// Android, and the literal DeleteGesture otherwise.
				switch (deviceType)
	            {
		            case DeviceType.IPhone:
						gestureAction = AnalyticsActions.Swipe;
			            break;
					case DeviceType.Android:
				        gestureAction = AnalyticsActions.LongPress;
				        break;
					default:
				        break;
	            }

                // The event is recorded before the callback runs, so it is logged even when Delete
                // is null.
                App.Tracker.RecordEvent(TrackingCategory, gestureAction, "DeleteMessage", 0);

                if (Delete != null)
                {
                    Delete(message);
                }

                // This is sent whether or not Delete is set. Subscribers registered for sender
                // type object with a string argument receive the message ID.
                MessagingCenter.Send<object, string>(this, Domain.Constants.DeletedMessage, message.ID);
            }
        }
    }
}
