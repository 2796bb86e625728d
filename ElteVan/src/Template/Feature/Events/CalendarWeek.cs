/*
 * Lays out one calendar row of seven square day buttons with fixed gaps and forwards their taps
 * through the SelectedDayButton action. OnMeasure sets the row height from the width so each cell
 * is square, LayoutChildren places buttons by index, and UpdateDays numbers, colors and enables
 * the buttons for one week of a month. Adding, removing or re-measuring children does not
 * invalidate the row.
 */
using System;

using Xamarin.Forms;

namespace ElteVan.Template.Feature.Events
{
    public class CalendarWeek : AbsoluteLayout
    {
        /// <summary>
        /// Gap between neighbouring buttons; six gaps sit between seven cells, both when measuring
        /// and when laying out.
        /// </summary>
        public static int DaySpacing = 2;

        public CalendarWeek ()
        {
            for (int i = 0; i < 7; i++)
            {
                DayButton day = new DayButton();

                day.BadgeText = null;
                // The lambda captures this iteration's own button variable, so each handler
                // reports the button it belongs to.
                day.ClickedHandler = () => 
                {
                    if (SelectedDayButton != null)
                    {
                        SelectedDayButton(day);
                    }
                };

                AbsoluteLayout.SetLayoutFlags(day, AbsoluteLayoutFlags.None);

                Children.Add(day);
            }
        }

        private DayOfWeek StartDay { get; set; }
        private int StartNumber { get; set; }
        private int DaysInMonth { get; set; }

        public bool IsPlaceholder { get; set; }
        public AbsoluteLayout Container { get; set; }

        public Action<DayButton> SelectedDayButton { get; set; }

        /// <summary>
        /// Static, so every row shares the last height computed from a finite width and reuses it
        /// when measured with an unbounded width; -1 means none yet.
        /// </summary>
        private static double _height = -1;
        protected override SizeRequest OnMeasure(double widthConstraint, double heightConstraint)
        {
            if (widthConstraint < double.MaxValue)
            {
                // Cell side is the width less six gaps, over seven: a width of 362 with spacing 2
                // gives (362 - 12) / 7 = 50, and the row is 50 tall.
                double sideLength = (widthConstraint - (CalendarWeek.DaySpacing * 6)) / 7;
                _height = sideLength;

                Size size = new Size(widthConstraint, _height);
                return new SizeRequest(size, size);
            }
            else if (_height != -1)
            {
                Size size = new Size(widthConstraint, _height);
                return new SizeRequest(size, size);
            }

            return base.OnMeasure(widthConstraint, heightConstraint);
        }

        protected override void LayoutChildren(double x, double y, double width, double height)
        {
            base.LayoutChildren(x, y, width, height);

            double sideLength = (width - (6 * CalendarWeek.DaySpacing)) / 7;

            for (int i = 0; i < Children.Count; i++)
            {
                View day = Children[i];
                // Button i sits at (side + spacing) * i: with side 50 and spacing 2 the seventh
                // button starts at 312 and ends at 362, filling the width.
                AbsoluteLayout.SetLayoutBounds(day, new Rectangle(((sideLength + CalendarWeek.DaySpacing) * i), 0, sideLength, sideLength));   
            }
        }

        /// <summary>
        /// Returning false here, with the two overrides below, keeps child changes from
        /// re-measuring the row, whose size depends only on its width.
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

        /// <summary>
        /// startDay is the weekday of the row's first day and startNumber that day's number.
        /// Buttons before startDay, or whose number would pass the month's last day, are disabled
        /// and keep their previous DayNumber.
        /// </summary>
        public void UpdateDays (DayOfWeek startDay, int startNumber, int month, int daysInMonth)
        {
            DateTime dateTime = DateTime.Now;
            int currentMonth = dateTime.Month;
            int currentDay = dateTime.Day;

            for (int i = 0; i < Children.Count; i++)
            {
                DayButton dayButton = (DayButton)Children [i];

                if (dayButton != null)
                {
                    // Hide all of the days that come before start day
                    if (i < (int)startDay || (i + startNumber) > daysInMonth)
                    {
                        dayButton.SetEnabled(false);
                    }
                    else 
                    {
                        // For the first row of a month starting on a Tuesday (2), button 2 gets 1
                        // + 2 - 2 = 1.
                        int day = startNumber + i - (int)startDay;
                        dayButton.DayNumber = day;

                        // Set the color of the buttons associated with the current day for the given month 
                        if (day == currentDay && month == currentMonth)
                        {
                            // Today's cell, matched on day and month, uses one color for both its
                            // standard and focused states.
                            dayButton.StandardBackgroundColor = TemplateFeatureEventsStylesheet.DayButtonCurrentDayColor;
                            dayButton.FocusedBackgroundColor = TemplateFeatureEventsStylesheet.DayButtonCurrentDayColor;
                            dayButton.DayLabel.StandardColor = TemplateFeatureEventsStylesheet.DayLabelFocusedColor;
                        }
                        else
                        {
                            dayButton.StandardBackgroundColor = TemplateFeatureEventsStylesheet.DayButtonColor;
                            dayButton.FocusedBackgroundColor = TemplateFeatureEventsStylesheet.DayButtonFocusedColor;
                            dayButton.DayLabel.StandardColor = TemplateFeatureEventsStylesheet.DayFontColor;
                        }
                        // Reassigning State runs its setter again after the colors have changed.
                        dayButton.State = dayButton.State;
                        dayButton.SetEnabled(true);
                    }
                }
            }
        }
    }
}
