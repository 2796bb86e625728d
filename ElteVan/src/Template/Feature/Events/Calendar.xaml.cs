/*
 * Shows a month grid of day buttons, lets the user step between months, and reports month and day
 * choices through the MonthSelected, DaySelected and SelectionCleared callbacks. Until
 * InitializeCalendar runs, the grid holds only placeholder rows sized for the current month, and
 * changing months raises no MonthSelected. After that, each Month change shows an activity view
 * and raises MonthSelected. PresentEvents then rebuilds the week rows through UpdateMonth,
 * attaches each day's summary, dismisses the activity view and selects today when today is in the
 * shown month. Day taps travel from DayButton through CalendarWeek's SelectedDayButton action into
 * the private SelectedDayButton setter, which keeps one button focused at a time.
 */
using System.Collections.Generic;
using ElteVan.Domain.DTO.Business.V2;
using ElteVan.GUI.Helpers;
using ElteVan.GUI.Views;
using ElteVan.GUI.Models;
using System;

using Xamarin.Forms;

namespace ElteVan.Template.Feature.Events
{
    


    public partial class Calendar : ContentView
    {
        /// <summary>
        /// Gates UpdateMonth and the MonthSelected call in the Month setter; only
        /// InitializeCalendar sets it, so the constructor's own Month assignment raises nothing.
        /// </summary>
        private bool initialized = false;
        /// <summary>
        /// Overlay shown over CalendarContainer whenever Month is assigned and dismissed at the end
        /// of PresentEvents.
        /// </summary>
        private ActivityView activityView;

        public Calendar ()
        {
            InitializeComponent ();

            //ActivityView
            activityView = ActivityViewHelper.FormatActivityView(new ActivityView());

            //Get the first day of the calendar
            DateTime dateTimeNow = DateTime.Now;

            // Starts the grid with as many placeholder rows as the current month needs;
            // UpdateMonth clears them once it builds real CalendarWeek rows.
            int rows = NumberOfWeekRowsInMonth(new DateTime(dateTimeNow.Year, dateTimeNow.Month, 1), DateTime.DaysInMonth(dateTimeNow.Year, dateTimeNow.Month));
            for (int i = 0; i < rows; i++)
            {
                WeekContainer.Children.Add (new CalanderWeekPlaceholder () { BackgroundColor = Color.Transparent});
            }
            // Year must be set before Month, because the Month setter builds the label text from
            // Year.
            this.Year = dateTimeNow.Year;
            this.Month = dateTimeNow.Month;

            IncrementButton.ClickedHandler = () => IncrementMonth();
            DeincrementButton.ClickedHandler = () => DeincrementMonth();
        }

        private DayButton _selectedDayButton = null;
        /// <summary>
        /// Single selection point: assigning a button returns the previous one to Standard state,
        /// focuses the new one and raises DaySelected with its summary, which may be null for a day
        /// without events; assigning null raises SelectionCleared instead.
        /// </summary>
        private DayButton SelectedDayButton
        {
            get
            {
                return _selectedDayButton;
            }
            set
            {
                if (_selectedDayButton != null)
                {
                    _selectedDayButton.State = GUIComponentState.Standard;
                }

                _selectedDayButton = value;
                if (_selectedDayButton != null)
                {
                    _selectedDayButton.State = GUIComponentState.Focused;

                    if (DaySelected != null)
                    {
                        DaySelected(_selectedDayButton.DaySummary);
                    }
                }
                else if (SelectionCleared != null)
                {
                    SelectionCleared();
                }
            }
        }

        private int Year { get; set; }

        private int _month;
        /// <summary>
        /// Month runs from 1 to 12; the setter indexes MonthNames with Month - 1, so any other
        /// value throws. Every assignment, even to the same month, updates the label and shows the
        /// activity view, whose callback clears the selection and, once initialized, raises
        /// MonthSelected.
        /// </summary>
        private int Month
        {
            get
            {
                return _month;
            }
            set
            {
                _month = value;
                string monthString = (MonthNames[_month - 1] + " " + this.Year.ToString()).ToUpper();
                MonthLabel.Text = monthString;

                // Show the activity view, clear the selected day, and signal that the month has changed
                this.activityView.PresentActivityViewInAbsoluteLayout(this.CalendarContainer, () =>
                    {
                        SelectedDayButton = null;

                        if (MonthSelected != null && initialized)
                        {
                            MonthSelected(Year, _month);
                        }
                    });

            }
        }

        private int Day { get; set; }

        public Action<int, int> MonthSelected { get; set; }

        public Action<CalendarDaySummary> DaySelected { get; set; }

        public Action SelectionCleared { get; set; }

        /// <summary>
        /// Indexed by month minus one, January first; the localized strings are read once, when the
        /// class is initialized.
        /// </summary>
        public static string[] MonthNames = {
            Mobile.Localization.AppResources.January, Mobile.Localization.AppResources.February,
            Mobile.Localization.AppResources.March, Mobile.Localization.AppResources.April,
            Mobile.Localization.AppResources.May, Mobile.Localization.AppResources.June,
            Mobile.Localization.AppResources.July, Mobile.Localization.AppResources.August,
            Mobile.Localization.AppResources.September, Mobile.Localization.AppResources.October,
            Mobile.Localization.AppResources.November, Mobile.Localization.AppResources.December
        };


        /// <summary>
        /// Turns on callbacks and grid building, then raises MonthSelected for the month already
        /// shown and repeats DaySelected if a day is selected, so callbacks attached after
        /// construction still receive the starting state.
        /// </summary>
        public void InitializeCalendar()
        {
            initialized = true;

            if (MonthSelected != null)
            {
                MonthSelected (Year, Month);
            }

            if (DaySelected != null && SelectedDayButton != null && SelectedDayButton.DaySummary != null)
            {
                DaySelected(SelectedDayButton.DaySummary);
            }
        }

        public void PresentEvents(List<CalendarDaySummary> summaries)
        {
            // Rebuilds the week rows first so the buttons read below carry DayNumber and Enabled
            // values for this Month and Year; before InitializeCalendar it does nothing.
            UpdateMonth();

            DateTime dateTimeNow = DateTime.Now;
            DayButton todayButton = null;

            if (summaries != null)
            {
                // Keyed by day of month; summaries from other months or years are skipped, and
                // when two summaries share a day the later one wins.
                Dictionary<int, CalendarDaySummary> dict = new Dictionary<int, CalendarDaySummary>();

                foreach (CalendarDaySummary summary in summaries)
                {
                    if (summary.Date.Month == this.Month)
                    {
                        if (summary.Date.Year == this.Year)
                        {
                            dict[summary.Date.Day] = summary;
                        }
                    }
                }

                // Rows that are not CalendarWeek, such as the starting placeholders, are skipped.
                for (int i = 0; i < WeekContainer.Children.Count; i++)
                {
                    CalendarWeek week = WeekContainer.Children[i] as CalendarWeek;

                    if (week != null)
                    {
                        foreach (DayButton b in week.Children)
                        {
                            CalendarDaySummary summary = null;

                            // Today's button is picked only when the shown month and year are the
                            // current ones, and only when summaries is not null.
                            if (b.DayNumber == dateTimeNow.Day && Month == dateTimeNow.Month && Year == dateTimeNow.Year)
                            {
                                todayButton = b;
                            }

                            // Disabled buttons outside the month always get a null summary, which
                            // hides their markers.
                            if (b.Enabled)
                            {
                                dict.TryGetValue(b.DayNumber, out summary);
                            }

                            b.DaySummary = summary;
                        }
                    }
                }
            }

            // Dismiss the ActivityView and select the current date if it exists in the new week grid
            this.activityView.DismissActivityView(() => 
                {
                    // Clicking today's button goes through the handler CalendarWeek assigns to
                    // each button and into SelectedDayButton, so DaySelected fires; otherwise the
                    // selection is cleared.
                    if (todayButton != null)
                    {
                        todayButton.ClickedHandler();
                    }
                    else
                    {
                        SelectedDayButton = null;
                    }
                });
        }

        /// <summary>
        /// Refreshes the month view using the current Year and Month property values
        /// </summary>
        protected void UpdateMonth()
        {
            this.UpdateMonth (this.Month, this.Year);
        }

        /// <summary>
        /// Configures the calendar grid for the given year and month
        /// </summary>
        /// <param name="month">The month to display</param>
        /// <param name="year">The year containing the displayed month</param>
        protected void UpdateMonth(int month, int year)
        {
            if (!initialized)
            {
                // Bail if the calendar hasn't been fully initialized yet
                return;
            }

            // Ensure the week grid has only CalendarWeek child Views
            if (WeekContainer.Children.Count > 0 && !(WeekContainer.Children [0] is CalendarWeek))
            {
                WeekContainer.Children.Clear ();
            }

            // Figure out how many week rows we need
            int daysInTheMonthCount = DateTime.DaysInMonth(year, month);
            DateTime firstDayInTheMonth = new DateTime (year, month, 1);
            // Leading blanks equal the first day's DayOfWeek, Sunday being 0, and rows is the
            // total over seven rounded up. A 31-day month starting on a Saturday gives 31 + 6 = 37
            // and 37 / 7 = 5.29, so 6 rows; a 28-day month starting on a Sunday gives exactly 4.
            int totalDayCount = daysInTheMonthCount + (int)firstDayInTheMonth.DayOfWeek;
            float rows = (float)totalDayCount / 7;

            if (rows - (int)rows > 0)
            {
                rows = (int)(rows + 1);
            }

            App.LoggerService.WriteMessage(month + "/" + year + " -> " + daysInTheMonthCount + ", " + totalDayCount + ", " + rows);
            // Rows are added or removed at the end until the count matches, so existing
            // CalendarWeek rows and their buttons are reused across months.
            while (WeekContainer.Children.Count != (int)rows)
            {
                if (WeekContainer.Children.Count > (int)rows)
                {
                    WeekContainer.Children.RemoveAt(WeekContainer.Children.Count - 1);
                }
                else
                {
                    CalendarWeek week = new CalendarWeek();

                    // Routes taps from this row's buttons into the calendar-wide SelectedDayButton
                    // setter, which unfocuses a button selected in any other row.
                    week.SelectedDayButton = (button) => 
                    {
                        SelectedDayButton = button;
                    };
                    // Full width with automatic height; CalendarWeek's OnMeasure turns that width
                    // into a square-cell height.
                    AbsoluteLayout.SetLayoutFlags(week, AbsoluteLayoutFlags.WidthProportional);
                    AbsoluteLayout.SetLayoutBounds(week, new Rectangle(0, 0, 1, AbsoluteLayout.AutoSize));

                    WeekContainer.Children.Add(week);
                }
            }

            for (int xx = 0; xx < (int)rows; xx++)
            {
                CalendarWeek week = (CalendarWeek)WeekContainer.Children[xx];

                if (xx == 0)
                {
                    // The first row starts at the weekday of the 1st with day number 1.
                    week.UpdateDays(firstDayInTheMonth.DayOfWeek, 1, this.Month, daysInTheMonthCount);
                }
                else
                {
                    // Later rows start on Sunday, and totalDayCount - daysInTheMonthCount is the
                    // number of leading blanks. For a month starting on a Wednesday (3), row 1
                    // starts at 8 - 3 = 5 and row 2 at 15 - 3 = 12.
                    week.UpdateDays(DayOfWeek.Sunday, ((xx * 7) + 1) - (totalDayCount - daysInTheMonthCount), this.Month, daysInTheMonthCount);
                }
            }
        }

        /// <summary>
        /// Same rounded-up row count as in UpdateMonth, used by the constructor to size the
        /// placeholder rows.
        /// </summary>
        private int NumberOfWeekRowsInMonth(DateTime firstDay, int daysInMonth)
        {
            int totalDayCount = daysInMonth + (int)firstDay.DayOfWeek;
            float rows = (float)totalDayCount / 7;

            if (rows - (int)rows > 0) {
                rows = (int)(rows + 1);
            }

            return (int)rows;
        }

        /// <summary>
        /// Recalculates the month and year that the calendar is currently presenting and displays it
        /// </summary>
        protected void IncrementMonth()
        {
            // From December the year advances first, so the Month setter below labels January with
            // the new year.
            if (this.Month == 12)
            {
                Year++;
            }

            int newMonth = Month + 1;
            if (newMonth > 12)
            {
                newMonth = 1;
            }

            Month = newMonth;
        }

        /// <summary>
        /// Recalculates the month and year that the calendar is currently presenting and displays it
        /// </summary>
        protected void DeincrementMonth()
        {
            // From January the year goes back first, so the Month setter labels December with the
            // previous year.
            if (this.Month == 1)
            {
                Year--;
            }

            int newMonth = Month - 1;
            if (newMonth < 1)
            {
                newMonth = 12;
            }

            Month = newMonth;
        }
    }
}
