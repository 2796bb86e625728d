/*
 * Both property setters rerun Update, which rebuilds both labels from the current pair of fields.
 * The properties can therefore be set in any order, and the row is right after the last one. The
 * constructor runs Update once with no periods and the default DayOfWeek, Sunday, so until it is
 * set the row reads as a closed Sunday.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ElteVan.Domain.DTO.Business.V2;
using ElteVan.Mobile.Localization;
using Xamarin.Forms;

namespace ElteVan.Template.Feature.Locations
{
    /// <summary>
    /// One row of a location's opening hours: the weekday name and its periods ("9:00 AM – 5:00 PM"),
    /// or Closed when there are none. Today's row is highlighted.
    /// </summary>
    public class LocationDayView : ContentView
    {
        readonly Label _dayLabel;
        readonly Label _hoursLabel;
        List<OperatingPeriod> _operatingPeriods;
        DayOfWeek _dayOfWeek;

        public LocationDayView()
        {
            _dayLabel = NewLabel();
            _hoursLabel = NewLabel();
            // The hours label takes all the width the day name leaves and aligns to the end, so
            // the hours line up on the right.
            _hoursLabel.HorizontalTextAlignment = TextAlignment.End;
            _hoursLabel.HorizontalOptions = LayoutOptions.FillAndExpand;
            Content = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(0, 5),
                Children = { _dayLabel, _hoursLabel }
            };
            Update();
        }

        static Label NewLabel()
        {
            return new Label
            {
                FontFamily = TemplateFeatureLocationsStylesheet.DetailRegularFont,
                FontAttributes = TemplateFeatureLocationsStylesheet.DetailRegularFontAttributesValue,
                FontSize = TemplateFeatureLocationsStylesheet.DetailRegularFontSize,
                TextColor = TemplateFeatureLocationsStylesheet.FontColor
            };
        }

        public List<OperatingPeriod> OperatingPeriods
        {
            get { return _operatingPeriods; }
            set { _operatingPeriods = value; Update(); }
        }

        public DayOfWeek DayOfWeek
        {
            get { return _dayOfWeek; }
            set { _dayOfWeek = value; Update(); }
        }

        void Update()
        {
            // Under en-US this gives a name such as "Monday".
            _dayLabel.Text = CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(_dayOfWeek);
            // Null and empty lists both count as closed. Otherwise each period is written in the
            // culture's "t" format and the periods are joined with ", ".
            _hoursLabel.Text = _operatingPeriods == null || _operatingPeriods.Count == 0
                ? AppResources.Closed
                : string.Join(", ", _operatingPeriods.Select(p => p.Start.ToString("t", CultureInfo.CurrentCulture) + " – " + p.End.ToString("t", CultureInfo.CurrentCulture)));
            // The highlight is decided only when Update runs, from the device's local weekday at
            // that moment.
            var color = _dayOfWeek == DateTime.Now.DayOfWeek ? TemplateFeatureLocationsStylesheet.DetailHighlightColor : TemplateFeatureLocationsStylesheet.FontColor;
            _dayLabel.TextColor = color;
            _hoursLabel.TextColor = color;
        }
    }
}
