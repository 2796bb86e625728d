/*
 * Shows one calendar event as a hand-laid-out cell. When the binding context changes, it fills the
 * title, a local-time date range, a preview text, the thumbnail source and the point-earning icon
 * from the bound Event. When Xamarin.Forms lays the view out, LayoutChildren places every child
 * through AbsoluteLayout bounds. The title, date and description are stacked from the top margin
 * and shifted right by a thumbnail column when the event has image media. The disclosure arrow is
 * centred vertically at the right edge. The two icon sizes are measured once and cached in static
 * fields shared by every cell.
 */
using System;

using Xamarin.Forms;
using ElteVan.Domain.DTO.Business.V2;
using System.Globalization;
using ElteVan.GUI.Services.Contracts;
using Autofac;

namespace ElteVan.Template.Feature.Events
{
    public partial class EventCellView : ContentView
    {
        /// <summary>
        /// Null until the matching property is first read, then reused by all instances, so the
        /// measurement service is resolved at most once per icon.
        /// </summary>
        static Size? _disclosureSize;
        static Size? _pointEarningSize;

        public EventCellView ()
        {
            InitializeComponent ();
        }

        public static Size DisclosureSize
        {
            get
            {
                if ( !_disclosureSize.HasValue )
                {
                    // Resolved lazily from App.Container, so the container must be built before
                    // the first layout pass.
                    _disclosureSize = App.Container.Resolve<IImageMeasurement>().GetImageSizeForResourceNamed( "disclosure.png" );
                }

                return _disclosureSize.Value;
            }
        }

        public static Size PointEarningSize
        {
            get
            {
                if ( !_pointEarningSize.HasValue )
                {
                    _pointEarningSize = App.Container.Resolve<IImageMeasurement>().GetImageSizeForResourceNamed( "calpointevent.png" );
                }

                return _pointEarningSize.Value;
            }
        }

        protected override void LayoutChildren( double x, double y, double width, double height )
        {
            base.LayoutChildren( x, y, width, height );
            var calendarEventMargin = TemplateFeatureEventsStylesheet.CalendarEventMargin;
            // Width left for text after the margins and the disclosure column. For example, width
            // 320, left and right margins 10, disclosure width 8 and spacing 6 give 286.
            var textAvailableWidth = width - calendarEventMargin.Left - calendarEventMargin.Right - DisclosureSize.Width - TemplateFeatureEventsStylesheet.ImageSpacing;
            // Continuing that example, 10 + 286 + 6 = 302, so the arrow ends at 310, exactly at
            // the right margin.
            var disclosureX = calendarEventMargin.Left + textAvailableWidth + TemplateFeatureEventsStylesheet.ImageSpacing;

            AbsoluteLayout.SetLayoutBounds( Disclosure,
                new Rectangle( disclosureX,
                    ( height - DisclosureSize.Height ) / 2.0,
                    AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize ) );

            // Stays zero when there is no bound Event or it has no image media, so the text then
            // starts at the left margin.
            double thumbAvailableWidth = 0;
               
            var eventModel = BindingContext as Event;
            if (eventModel != null) {
                if (eventModel.GetMediaOfType(MediaType.Image).Count > 0) {
                    EventThumbnail.IsVisible = true;
                    thumbAvailableWidth = TemplateFeatureEventsStylesheet.ImageSize + TemplateFeatureEventsStylesheet.ImageSpacing;
                } else {
                    EventThumbnail.IsVisible = false;
                }
            } else {
                EventThumbnail.IsVisible = false;
            }
            textAvailableWidth -= thumbAvailableWidth;

            AbsoluteLayout.SetLayoutBounds( EventThumbnail,
                new Rectangle( calendarEventMargin.Left,
                    calendarEventMargin.Top,
                    TemplateFeatureEventsStylesheet.ImageSize, TemplateFeatureEventsStylesheet.ImageSize ) );
            

            // Measured with unbounded height, so Request.Height is the full wrapped height and
            // decides how far runningY advances.
            var titleLabelSize = TitleLabel.Measure( textAvailableWidth - thumbAvailableWidth, Double.MaxValue, MeasureFlags.None );
            var eventDateLabelSize = DateLabel.Measure( textAvailableWidth - thumbAvailableWidth, Double.MaxValue, MeasureFlags.None );
            var descriptionLabelSize = DescriptionLabel.Measure( textAvailableWidth - thumbAvailableWidth, Double.MaxValue, MeasureFlags.None );

            var runningY = calendarEventMargin.Top;

            AbsoluteLayout.SetLayoutBounds( TitleLabel,
                new Rectangle( calendarEventMargin.Left + thumbAvailableWidth,
                    runningY,
                    (textAvailableWidth),
                    titleLabelSize.Request.Height ) );

            // Centres the icon horizontally on the disclosure column and vertically on the title
            // line, which makes it overlap the arrow's column.
            AbsoluteLayout.SetLayoutBounds( PointsEarningEventImage,
                new Rectangle( disclosureX + ( DisclosureSize.Width - PointEarningSize.Width ) / 2.0,
                    runningY + ( titleLabelSize.Request.Height - PointEarningSize.Height ) / 2.0,
                    AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize ) );

            // Each label starts where the previous one ends, with no spacing between them.
            runningY = runningY + titleLabelSize.Request.Height;

            AbsoluteLayout.SetLayoutBounds( DateLabel,
                new Rectangle( calendarEventMargin.Left + thumbAvailableWidth,
                    runningY,
                    (textAvailableWidth),
                    eventDateLabelSize.Request.Height ) );

            runningY = runningY + eventDateLabelSize.Request.Height;

            
            // The description is always shown because OnBindingContextChanged gives it the
            // ReadMore fallback when the preview text is empty.
            DescriptionLabel.IsVisible = true;
            AbsoluteLayout.SetLayoutBounds( DescriptionLabel,
                new Rectangle( calendarEventMargin.Left + thumbAvailableWidth,
                    runningY,
                    ( textAvailableWidth),
                    descriptionLabelSize.Request.Height ) );
        }

        protected override void OnBindingContextChanged ()
        {
            base.OnBindingContextChanged ();
            var eventModel = BindingContext as Event;
            if (eventModel != null) {

                // This only ever sets the icon visible; no branch here hides it.
                if(eventModel.EventTypeCategory == EventTypeCategory.PointEarning) {
                    PointsEarningEventImage.IsVisible = true;
                }

                var eventMedia = eventModel.GetMediaOfType(MediaType.Image);

                if(eventMedia != null && eventMedia.Count > 0) {
                    // Only the first image is used as the thumbnail.
                    EventThumbnail.Source = ImageSource.FromUri(eventMedia[0].Uri);
                }

                TitleLabel.Text = eventModel.Name;

                // The Start ticks are treated as UTC whatever their original Kind, then converted
                // to the device's local time.
                var myDate = new DateTime( eventModel.Start.Ticks, DateTimeKind.Utc );
                var localDate = TimeZoneInfo.ConvertTime( myDate, TimeZoneInfo.Local );
                var datePart = localDate.ToString( System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern );
                var timePart = localDate.ToString( System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern );

                var text = datePart + ", " + timePart;
                // A default DateTime (zero ticks) means the event has no end, and the label then
                // shows only "date, time".
                if ( !eventModel.End.Equals( new DateTime() ) ) {

                    text += " – ";

                    myDate = new DateTime( eventModel.End.Ticks, DateTimeKind.Utc );
                    var localEnd = TimeZoneInfo.ConvertTime( myDate, TimeZoneInfo.Local );
                    // The end date is repeated only when the local end falls on another calendar
                    // day. A same-day event reads "date, 14:00 – 16:00", while one ending the next
                    // day reads "date, 14:00 – date2, 02:00".
                    if ( localEnd.Day != localDate.Day || localEnd.Month != localDate.Month || localEnd.Year != localDate.Year ) {
                        datePart = localEnd.ToString( System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern );
                        text += datePart + ", ";
                    }

                    timePart = localEnd.ToString( System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern );
                    text += timePart;
                }

                DateLabel.Text = text;

                // An empty or null preview falls back to the localized ReadMore string.
                DescriptionLabel.Text = !string.IsNullOrEmpty( eventModel.PreviewText ) ? eventModel.PreviewText : Mobile.Localization.AppResources.ReadMore;
            }
        }
    }
}
