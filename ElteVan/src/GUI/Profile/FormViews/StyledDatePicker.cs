/*
 * A DatePicker that passes focus and unfocus events to an optional IDateEntryViewHelper. Its font
 * and initial-visibility settings are plain CLR properties, not bindable ones, so setting them
 * raises no change notification.
 */
using System;
using Xamarin.Forms;

namespace ElteVan.GUI.Profile.FormViews
{
    public class StyledDatePicker: DatePicker
    {
        public StyledDatePicker()
        {
            Date = DefaultDate;
            // Helper is read when the event fires, so it can be assigned after construction. While
            // it is null, focus changes are ignored.
            Focused += (sender, e) =>
            {
                if (Helper != null)
                {
                    Helper.Focused();
                }
            };
            Unfocused += (sender, e) =>
            {
                if (Helper != null)
                {
                    Helper.Unfocused();
                }
            };
        }

        /// <summary>
        /// This static field is set once, when the type is first used. Every picker therefore
        /// starts at that moment, not at its own construction time.
        /// </summary>
        public static DateTime DefaultDate = DateTime.Now;

        public bool TextShouldBeInitiallyHidden { get; set; }

        public string FontFamily { get; set; }

        public double FontSize { get; set; }

        public string FontAttributes { get; set; }

        public IDateEntryViewHelper Helper { get; set; }
    }
}
