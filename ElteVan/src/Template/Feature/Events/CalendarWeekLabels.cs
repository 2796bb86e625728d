/*
 * Draws the row of abbreviated weekday names above the calendar, Sunday first, matching the
 * Sunday-based order of the day buttons in CalendarWeek.
 */
using System;

using Xamarin.Forms;

namespace ElteVan.Template.Feature.Events
{
    public class CalendarWeekLabels : ContentView
    {
        AbsoluteLayout _container;
        public CalendarWeekLabels ()
        {
            _container = new AbsoluteLayout ();

            string[] days = { Mobile.Localization.AppResources.SundayAbbrev, Mobile.Localization.AppResources.MondayAbbrev, Mobile.Localization.AppResources.TuesdayAbbrev, Mobile.Localization.AppResources.WednesdayAbbrev, Mobile.Localization.AppResources.ThursdayAbbrev, Mobile.Localization.AppResources.FridayAbbrev, Mobile.Localization.AppResources.SaturdayAbbrev };
            // Labels are added in array order, so child index i matches DayOfWeek value i.
            foreach (string day in days)
            {
                Label label = new Label();
                label.Text = day;
                label.HorizontalTextAlignment = TextAlignment.Center;
                label.FontSize = TemplateFeatureEventsStylesheet.DayFontSize;
                label.TextColor = TemplateFeatureEventsStylesheet.DayFontColor;
                label.FontFamily = TemplateFeatureEventsStylesheet.DayFont;
                label.FontAttributes = TemplateFeatureEventsStylesheet.DayFontAttribute;
                AbsoluteLayout.SetLayoutFlags (label, AbsoluteLayoutFlags.None);
                _container.Children.Add (label);
            }

            this.Content = _container;
        }

        /// <summary>
        /// Each of the seven labels gets an equal share of the width: with a width of 350, label i
        /// is 50 wide and starts at 50 * i, its text centered in that slot.
        /// </summary>
        protected override void LayoutChildren (double x, double y, double width, double height)
        {
            base.LayoutChildren (x, y, width, height);

            for (int i = 0; i < _container.Children.Count; i++)
            {
                View v = _container.Children [i];

                AbsoluteLayout.SetLayoutBounds (
                    v, 
                    new Rectangle (
                        i * (width / _container.Children.Count),
                        0,
                        width / _container.Children.Count,
                        AbsoluteLayout.AutoSize
                    )
                );
            }
        }
    }
}
