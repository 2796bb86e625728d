/*
 * Builds one square calendar cell: a centered day number, with a point marker image above it and
 * an event marker image below it, on a BadgedStateButton whose badge is hidden. DayNumber sets the
 * label text, DaySummary chooses which markers show, and SetEnabled hides and dims cells that fall
 * outside the month. Measuring makes the cell a square of the height it is given.
 */
using ElteVan.Domain.DTO.Business.V2;
using ElteVan.GUI.Views;
using System;
using System.Collections.Generic;

using Xamarin.Forms;

namespace ElteVan.Template.Feature.Events
{
    public class DayButton : BadgedStateButton
    {
        /// <summary>
        /// Static: every DayButton shares the last finite height it was measured with and reuses it
        /// as the square side when measured with an unbounded height; -1 means none yet.
        /// </summary>
        private static double _sideLength = -1;

        public DayButton ()
        {
            // The badge stays hidden; days signal events through PointImage and EventImage
            // instead.
            GetBadge ().IsVisible = false;

            this.CornerRadius = 0;

            this.StandardBackgroundColor = TemplateFeatureEventsStylesheet.DayButtonColor;
            this.FocusedBackgroundColor = TemplateFeatureEventsStylesheet.DayButtonFocusedColor;
            this.DisabledBackgroundColor = TemplateFeatureEventsStylesheet.DayButtonDisabledColor;

            DayLabel = new StateLabel ();
            DayLabel.FontSize = TemplateFeatureEventsStylesheet.DayFontSize;
            DayLabel.VerticalOptions = LayoutOptions.Center;
            DayLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
            DayLabel.VerticalTextAlignment = TextAlignment.Center;
            DayLabel.FontFamily = TemplateFeatureEventsStylesheet.DayFont;
            DayLabel.FontAttributes = TemplateFeatureEventsStylesheet.DayFontAttribute;
            DayLabel.FontSize = TemplateFeatureEventsStylesheet.DayFontSize;
            DayLabel.StandardColor = TemplateFeatureEventsStylesheet.DayFontColor;
            DayLabel.DepressedColor = TemplateFeatureEventsStylesheet.DayLabelDepressedColor;
            DayLabel.FocusedColor = TemplateFeatureEventsStylesheet.DayLabelFocusedColor;
            AbsoluteLayout.SetLayoutFlags (DayLabel, AbsoluteLayoutFlags.PositionProportional);
            AbsoluteLayout.SetLayoutBounds (DayLabel, new Rectangle (0.5, 0.5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));

            // Both marker images are fixed at 10 by 10.
            double imageSize = 10;
            PointImage = new StateImage ();
            PointImage.StandardImageSource = ImageSource.FromFile("calpointevent.png");
            PointImage.FocusedImageSource = ImageSource.FromFile("calpointevent.png");
            PointImage.VerticalOptions = LayoutOptions.EndAndExpand;
            PointImage.HorizontalOptions = LayoutOptions.CenterAndExpand;
            PointImage.MinimumWidthRequest = imageSize;
            PointImage.WidthRequest = imageSize;
            PointImage.MinimumHeightRequest = imageSize;
            PointImage.HeightRequest = imageSize;
            PointImage.IsVisible = false;
            AbsoluteLayout.SetLayoutFlags (PointImage, AbsoluteLayoutFlags.PositionProportional);
            // Proportional Y of 0 pins the point marker to the top edge, the label at 0.5 sits in
            // the middle, and the event marker at 1 sits at the bottom.
            AbsoluteLayout.SetLayoutBounds (PointImage, new Rectangle (0.5, 0, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));

            EventImage = new StateImage ();
            EventImage.HorizontalOptions = LayoutOptions.CenterAndExpand;
            EventImage.VerticalOptions = LayoutOptions.StartAndExpand;
            EventImage.StandardImageSource = ImageSource.FromFile("calevent.png");
            EventImage.FocusedImageSource = ImageSource.FromFile("calevent.png");
            EventImage.MinimumWidthRequest = imageSize;
            EventImage.WidthRequest = imageSize;
            EventImage.MinimumHeightRequest = imageSize;
            EventImage.HeightRequest = imageSize;
            EventImage.IsVisible = false;
            AbsoluteLayout.SetLayoutFlags (EventImage, AbsoluteLayoutFlags.PositionProportional);
            AbsoluteLayout.SetLayoutBounds (EventImage, new Rectangle (0.5, 1, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));

            AbsoluteLayout ContainerLayout = new AbsoluteLayout ();
            ContainerLayout.Padding = 2;
            ContainerLayout.Children.Add (PointImage);
            ContainerLayout.Children.Add (DayLabel);
            ContainerLayout.Children.Add (EventImage);
            ContentView = ContainerLayout;
        }

        private int _dayNumber;
        public int DayNumber 
        {
            get
            {
                return _dayNumber;
            }
            set
            {
                _dayNumber = value;

                // Only the text changes here; enabled state and colors come from
                // CalendarWeek.UpdateDays.
                DayLabel.Text = _dayNumber.ToString ();
            }
        }

        public StateLabel DayLabel { get; set; }
        public StateImage PointImage { get; set; }
        public StateImage EventImage { get; set; }

        public CalendarDaySummary _daySummary;
        /// <summary>
        /// A null summary, or one with no entries, hides both markers. Otherwise each entry with a
        /// positive Count turns on the point marker when it is point-earning and the event marker
        /// when not, so one day can show both; entries with a zero Count are ignored.
        /// </summary>
        public CalendarDaySummary DaySummary 
        {
            get
            {
                return _daySummary;
            }
            set
            {
                _daySummary = value;

                if (_daySummary != null && _daySummary.EventTypeCounts.Count > 0 )
                {
                    bool eventImage = false;
                    bool pointImage = false;

                    foreach (KeyValuePair<String, CalendarDaySummaryEvents> item in _daySummary.EventTypeCounts)
                    {
                        CalendarDaySummaryEvents daySummaryEvents = item.Value;

                        if (daySummaryEvents.Count > 0) {
                            if (daySummaryEvents.IsPointEarning) {
                                pointImage = true;
                            }
                            else {
                                eventImage = true;
                            }
                        }
                    }

                    if (eventImage) {
                        EventImage.IsVisible = true;
                    }
                    else {
                        EventImage.IsVisible = false;
                    }

                    if (pointImage) {
                        PointImage.IsVisible = true;
                    }
                    else {
                        PointImage.IsVisible = false;
                    }
                }
                else
                {
                    EventImage.IsVisible = false;
                    PointImage.IsVisible = false;
                }
            }
        }

        /// <summary>
        /// Returns early when the state is unchanged. Disabling hides the whole content and dims
        /// the button to a quarter opacity, so days outside the month show as faded empty cells.
        /// </summary>
        public void SetEnabled(bool enabled)
        {
            if (enabled == this.Enabled)
            {
                return;
            }

            if (enabled)
            {
                Opacity = 1;
                Enabled = true;
                ContentView.IsVisible = true;
            }
            else
            {
                ContentView.IsVisible = false;
                Opacity = .25;
                Enabled = false;
            }
        }

        protected override SizeRequest OnMeasure(double widthConstraint, double heightConstraint)
		{
			// With a bounded height the button asks for a square of that height regardless of
			// width: a height of 50 gives 50 by 50.
			if (heightConstraint < double.MaxValue)
            {
                _sideLength = heightConstraint;
                Size minSize = new Size(_sideLength, _sideLength);

                return new SizeRequest(minSize, minSize);
            }
            else if (_sideLength != -1)
            {
                Size size = new Size(_sideLength, _sideLength);
                return new SizeRequest(size, size);
            }

			return base.OnMeasure (widthConstraint, heightConstraint);
		}

        /// <summary>
        /// These three overrides keep child additions, removals and re-measures, such as new label
        /// text or marker visibility, from invalidating the button's measure.
        /// </summary>
        protected override bool ShouldInvalidateOnChildAdded (View child)
        {
            return false;
        }

        protected override bool ShouldInvalidateOnChildRemoved (View child)
        {
            return false;
        }

        protected override void OnChildMeasureInvalidated ()
        {

        }
    }
}
