/*
 * A Picker that passes focus and unfocus events to an optional IStyledEntryHelper. It carries font
 * settings and its own TextAlignment and Placeholder values as plain, non-bindable properties.
 */
using Xamarin.Forms;
using ElteVan.GUI.Contracts;

namespace ElteVan.GUI.Profile.FormViews
{
    public class StyledPicker : Picker
    {
        public StyledPicker()
        {
            TextAlignment = TextAlignment.Start;
            // Helper is checked at event time, so it may be assigned after construction. While it
            // is null, events are ignored.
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
        /// Declared new, so this is this class's own auto-property, initialized to Start by the
        /// constructor.
        /// </summary>
        public new TextAlignment TextAlignment
        {
            get;
            set;
        }

        /// <summary>
        /// A separate auto-property because of new. Code holding the object as a Picker does not
        /// see values assigned here.
        /// </summary>
        public new string Placeholder
        {
            get;
            set;
        }
    }
}
