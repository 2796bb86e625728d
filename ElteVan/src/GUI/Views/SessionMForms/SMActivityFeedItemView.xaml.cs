/*
 * Shows one activity feed entry as a tappable card with an icon, header, subheader, optional
 * description, optional points badge and optional image. Static style values get defaults on first
 * read and are applied to the labels, button and badge only in the constructor. Binding a
 * FeedMessage fills the labels, drops the description or badge when unused, and sets explicit
 * widths and heights from measured text. A tap reports itself and then either lets SessionMHelper
 * handle the message or shows its ad, while setting Seen reports the first view. After each bind,
 * a finished-loading message goes out at once or when the image loads.
 */
using System;
using System.Collections.Generic;
using Autofac;
using ElteVan.Domain;
using ElteVan.Domain.DTO.User.V2;
using ElteVan.GUI.Helpers;
using NodaTime;
using SessionM.SDK;
using SessionM.SDK.Campaigns;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Color = Xamarin.Forms.Color;

namespace ElteVan.GUI.Views.SessionMForms
{
    public partial class SMActivityFeedItemView
    {
        /// <summary>
        /// These public static fields hold stylesheet keys such as Bold or Regular, not font family
        /// names. The constructor turns each key into a family and attributes through
        /// AppStylesheet.
        /// </summary>
        public static string _headerFont;
        public static double? _headerFontSize;

        public static string _subHeaderFont;
        public static double? _subheaderFontSize;

        public static string _descriptionFont;
        public static double? _descriptionFontSize;

        private static Color? _fontColor;
        private static Color? _backgroundColor;

        private static Color? _badgeColor;
        private static Color? _badgeTextColor;
        private static string _badgeFont;

        /// <summary>
        /// A null or empty value reads back as Bold, so assigning null restores the default key.
        /// </summary>
        public static string HeaderFont
        {
            get
            {
                if (string.IsNullOrEmpty(_headerFont))
                {
                    _headerFont = "Bold";
                }
                return _headerFont;
            }
            set
            {
                _headerFont = value;
            }
        }

        public static double HeaderFontSize
        {
            get
            {
                if (!_headerFontSize.HasValue)
                {
                    _headerFontSize = 18;
                }
                return _headerFontSize.Value;
            }
            set
            {
                _headerFontSize = value;
            }
        }

        public static string SubHeaderFont
        {
            get
            {
                if (string.IsNullOrEmpty(_subHeaderFont))
                {
                    _subHeaderFont = "Bold";
                }
                return _subHeaderFont;
            }
            set
            {
                _subHeaderFont = value;
            }
        }

        public static double SubheaderFontSize
        {
            get
            {
                if (!_subheaderFontSize.HasValue)
                {
                    _subheaderFontSize = 14;
                }
                return _subheaderFontSize.Value;
            }
            set
            {
                _subheaderFontSize = value;
            }
        }

        public static string DescriptionFont
        {
            get
            {
                if (string.IsNullOrEmpty(_descriptionFont))
                {
                    _descriptionFont = "Regular";
                }
                return _descriptionFont;
            }
            set
            {
                _descriptionFont = value;
            }
        }

        public static double DescriptionFontSize
        {
            get
            {
                if (!_descriptionFontSize.HasValue)
                {
                    _descriptionFontSize = 18;
                }
                return _descriptionFontSize.Value;
            }
            set
            {
                _descriptionFontSize = value;
            }
        }

        /// <summary>
        /// This is the shared text color; the subheader uses it at half alpha.
        /// </summary>
        public static Color FontColor
        {
            get
            {
                if (!_fontColor.HasValue)
                {
                    _fontColor = Color.Black;
                }
                return _fontColor.Value;
            }
            set
            {
                _fontColor = value;
            }
        }

        /// <summary>
        /// Used both as the card background and, at half alpha, as the button's pressed color.
        /// </summary>
        public static Color CellBackgroundColor
        {
            get
            {
                if (!_backgroundColor.HasValue)
                {
                    _backgroundColor = Color.White;
                }
                return _backgroundColor.Value;
            }
            set
            {
                _backgroundColor = value;
            }
        }

        public static Color BadgeColor
        {
            get
            {
                if (!_badgeColor.HasValue)
                {
                    _badgeColor = Color.Green;
                }
                return _badgeColor.Value;
            }
            set
            {
                _badgeColor = value;
            }
        }

        public static Color BadgeTextColor
        {
            get
            {
                if (!_badgeTextColor.HasValue)
                {
                    _badgeTextColor = Color.White;
                }
                return _badgeTextColor.Value;
            }
            set
            {
                _badgeTextColor = value;
            }
        }

        public static string BadgeFont
        {
            get
            {
                if (string.IsNullOrEmpty(_badgeFont))
                {
                    _badgeFont = "Bold";
                }
                return _badgeFont;
            }
            set
            {
                _badgeFont = value;
            }
        }

        /// <summary>
        /// Set once per instance in the constructor to a new Guid, so it identifies this view and
        /// not the feed message.
        /// </summary>
        private Guid _id;
        public Guid ID
        {
            get
            {
                return _id;
            }
        }

        /// <summary>
        /// Works as a one-way latch: only the first true notifies, and later assignments of true or
        /// false are ignored. If BindingContext is not a FeedMessage at that moment, _seen still
        /// becomes true and this view never sends the notification.
        /// </summary>
        bool _seen;
        public bool Seen
        {
            set
            {
                if (value && !_seen)
                {
                    _seen = true;
                    var feedMessage = BindingContext as FeedMessage;
                    if (feedMessage != null)
                    {
                        feedMessage.NotifySeen();
                    }
                }
            }
            get
            {
                return _seen;
            }
        }

        /// <summary>
        /// Styles are read from the static properties only here, so changing them later affects
        /// views created afterwards and not existing ones.
        /// </summary>
        public SMActivityFeedItemView()
        {
            InitializeComponent();
            _id = Guid.NewGuid();

            TopStack.BackgroundColor = CellBackgroundColor;

            // Each font key gives both the font family and the font attributes from AppStylesheet.
            HeaderLabel.FontFamily = AppStylesheet.FontFromKey(SMActivityFeedItemView.HeaderFont);
            HeaderLabel.FontAttributes = AppStylesheet.FontAttributeFromFontKey(SMActivityFeedItemView.HeaderFont);
            HeaderLabel.TextColor = SMActivityFeedItemView.FontColor;
            HeaderLabel.FontSize = HeaderFontSize;

            SubHeaderLabel.FontFamily = AppStylesheet.FontFromKey(SMActivityFeedItemView.SubHeaderFont);
            SubHeaderLabel.FontAttributes = AppStylesheet.FontAttributeFromFontKey(SMActivityFeedItemView.SubHeaderFont);
            SubHeaderLabel.TextColor = SMActivityFeedItemView.FontColor.MultiplyAlpha(0.5);
            SubHeaderLabel.FontSize = SubheaderFontSize;

            DescriptionLabel.FontFamily = AppStylesheet.FontFromKey(SMActivityFeedItemView.DescriptionFont);
            DescriptionLabel.FontAttributes = AppStylesheet.FontAttributeFromFontKey(SMActivityFeedItemView.DescriptionFont);
            DescriptionLabel.TextColor = SMActivityFeedItemView.FontColor;
            DescriptionLabel.FontSize = DescriptionFontSize;

            // The button becomes a transparent overlay with square corners and a hidden badge. Its
            // pressed color is the card background at half alpha.
            ItemButton.CornerRadius = 0d;
            ItemButton.GetBadge().IsVisible = false;
            ItemButton.StandardBackgroundColor = Color.Transparent;
            ItemButton.DepressedBackgroundColor = SMActivityFeedItemView.CellBackgroundColor.MultiplyAlpha(0.5);
            // On a tap, the message first records the tap. SessionMHelper.HandleFeedMessage then
            // gets the first chance to act, and the ad is shown only when it returns false.
            ItemButton.ClickedHandler = () =>
            {
                var feedMessage = BindingContext as FeedMessage;
                if (feedMessage != null)
                {
                    feedMessage.NotifyTapped();

                    if (!SessionMHelper.HandleFeedMessage(feedMessage))
                    {
                        feedMessage.ShowAd();
                    }

                }
            };

            PointBadge.Label.FontFamily = AppStylesheet.FontFromKey(SMActivityFeedItemView.BadgeFont);
            PointBadge.Label.FontAttributes = AppStylesheet.FontAttributeFromFontKey(SMActivityFeedItemView.BadgeFont);
            PointBadge.Label.TextColor = SMActivityFeedItemView.BadgeTextColor;
            PointBadge.Background.BackgroundColor = SMActivityFeedItemView.BadgeColor;
        }

        /// <summary>
        /// Runs on every new binding context. A context that is not a FeedMessage leaves the view
        /// unchanged and sends no finished-loading message.
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            var message = BindingContext as FeedMessage;

            if (message != null)
            {
                App.LoggerService.WriteMessage("ActionURL: " + message.ActionURL);

                // The icon is set only for a non-empty, well-formed absolute URI; otherwise the
                // earlier source stays. Caching is off, so each bind fetches the icon again.
                if (!string.IsNullOrEmpty(message.IconURL) && Uri.IsWellFormedUriString(message.IconURL, UriKind.Absolute))
                {
                    App.LoggerService.WriteMessage("ICON: " + message.IconURL);

                    Icon.Source = new UriImageSource
                        {
                            Uri = new Uri(message.IconURL),
                            CachingEnabled = false
                        };
                }

                // Header and subheader text is assigned only when non-empty, so an empty value
                // leaves the label's current text. The subheader is shown in upper case.
                if (!string.IsNullOrEmpty(message.Header))
                {
                    HeaderLabel.Text = message.Header;
                }
                if (!string.IsNullOrEmpty(message.SubHeader))
                {
                    SubHeaderLabel.Text = message.SubHeader.ToUpper();
                }
                // Without a description, the label is taken out of TopStack rather than emptied,
                // so it takes no space.
                if (!string.IsNullOrEmpty(message.Description))
                {
                    DescriptionLabel.Text = message.Description;
                }
                else
                {
                    TopStack.Children.Remove(DescriptionLabel);
                }

                var measurementService = App.Container.Resolve<Services.Contracts.ITextMeasurement>();
                var screenSizeService = App.Container.Resolve<Services.Contracts.IScreenSize>();
                // Width example: a 375-wide display with TopStack padding of 15 on each side
                // leaves 345. A 40-wide icon and the fixed 10 gap then leave 295 for the header
                // text.
                var displayWidth = screenSizeService.GetScaledScreenSize().Width;

                //measure based on labels
                var contentAreaWidth = displayWidth - TopStack.Padding.Left - TopStack.Padding.Right;
                var iconWidth = Icon.WidthRequest;
                var headerAvailWidth = contentAreaWidth - iconWidth - 10;

                // A positive point count shows the badge and narrows the header width by the
                // badge's WidthRequest, e.g. 295 - 40 = 255. Zero or a negative count removes the
                // badge from HeaderLayout.
                if (message.Points > 0)
                {
                    PointBadge.Label.Text = message.Points.ToString();
                    headerAvailWidth -= PointBadge.WidthRequest;
                }
                else
                {
                    HeaderLayout.Children.Remove(PointBadge);
                }

                // The header block height is the stack spacing plus the header and subheader
                // heights, each measured at the narrowed width with its label's font. For example,
                // 6 + 22 + 17 = 45.
                var heightRequired = HeaderTextStack.Spacing; //spacing
                var headerSize = measurementService.MeasureTextSize(message.Header, 
                                                                    headerAvailWidth, 
                                                                    HeaderLabel.FontSize, 
                                                                    HeaderLabel.FontFamily);
                heightRequired += headerSize.Height;
                var subheaderSize = measurementService.MeasureTextSize(message.SubHeader, 
                                                                        headerAvailWidth, 
                                                                        SubHeaderLabel.FontSize, 
                                                                       SubHeaderLabel.FontFamily);
                heightRequired += subheaderSize.Height;

                // The explicit sizes make the header text wrap at the same width it was measured
                // against, and give HeaderLayout the measured height.
                HeaderTextStack.WidthRequest = headerAvailWidth;
                HeaderLayout.HeightRequest = heightRequired;


                //explicitly set a frame for description
                var measurement = measurementService.MeasureTextSize(message.Description,
                                                                     contentAreaWidth,
                                                                     DescriptionLabel.FontSize, 
                                                                     DescriptionLabel.FontFamily);
                // The description is measured across the whole content area width rather than the
                // narrowed header width. It is measured even when the label was removed above.
                DescriptionLabel.HeightRequest = (measurement.Height) + 1; //+1 in case rounds down, won't show last line of text


                // When its URL is valid, the image is added as a new WebImage at the end of
                // TopStack on every bind.
                if (!string.IsNullOrEmpty(message.ImageURL) && Uri.IsWellFormedUriString(message.ImageURL, UriKind.Absolute))
                {

                    App.LoggerService.WriteMessage("URI: " + message.ImageURL);

                    var activityImage = new WebImage { HorizontalOptions = LayoutOptions.Fill };
                    activityImage.EnableResize(40);
                    // The finished-loading message is sent from LoadingFinished when an image is
                    // shown, or immediately in the else branch, so subscribers get it on both
                    // paths.
                    activityImage.LoadingFinished = () =>
                    {
                        MessagingCenter.Send(this, Constants.SessionmActivityViewFinishedLoading);
                    };
                    TopStack.Children.Add(activityImage);

                    activityImage.Source = new UriImageSource { Uri = new Uri(message.ImageURL), CachingEnabled = false };

                }
                else
                {
                    MessagingCenter.Send(this, Constants.SessionmActivityViewFinishedLoading);
                }
            }
        }

    }
}
