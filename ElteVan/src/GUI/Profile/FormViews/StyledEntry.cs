/*
 * An Entry that passes focus and unfocus events to an optional IStyledEntryHelper and carries font
 * settings as plain, non-bindable properties.
 */
using ElteVan.GUI.Contracts;
using Xamarin.Forms;

namespace ElteVan.GUI.Profile.FormViews
{
    public class StyledEntry: Entry
    {
        public StyledEntry()
        {
            TextAlignment = TextAlignment.Start;
            // Helper is read at event time, so it can be set later. A null helper means the event
            // is ignored.
            Unfocused += (sender, e) =>
            {
                if (Helper != null)
                {
                    Helper.Unfocused();
                }
            };
            Focused += (sender, e) =>
            {
                if (Helper != null)
                {
                    Helper.Focused();
                }
            };
        }

        public string FontFamily { get; set; }

        public double FontSize { get; set; }

        public string FontAttributes { get; set; }

        public IStyledEntryHelper Helper { get; set; }

        /// <summary>
        /// Declared new, this is a separate auto-property of this class. The constructor's Start
        /// assignment sets it, and code that sees the object as a plain Entry does not reach it.
        /// </summary>
        public new TextAlignment TextAlignment {
            get;
            set;
        }

    }
}
