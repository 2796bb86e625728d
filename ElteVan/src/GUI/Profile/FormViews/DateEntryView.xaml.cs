/*
 * Presents a date profile field as a date picker with a placeholder overlay and an error badge
 * button, and keeps the field's string value in step with the picker. A two-way binding to the
 * ProfileField's Value carries the date as an invariant MM/dd/yyyy string, and the DateAsString
 * setter parses it back to drive the picker and to switch between placeholder and visible date
 * text. Validity comes from an explicit ValidationErrors list when one is set, else from the field
 * definition. FormatForValidity shows the result by fading the badge and swapping the background
 * color, and tapping the badge hands the field to FormFieldHelper to list the errors.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using ElteVan.Domain.DTO.User.V2;
using Xamarin.Forms;
using ElteVan.GUI.Contracts;
using ElteVan.GUI.Views;

namespace ElteVan.GUI.Profile.FormViews
{
    public partial class DateEntryView : ContentView, IFormField
    {
        /// <summary>
        /// Declared OneWay by default; the ProfileField setter installs a TwoWay binding so picker
        /// changes flow back into the field's Value.
        /// </summary>
        public static readonly BindableProperty DateAsStringProperty = BindableProperty.Create(
            "DateAsString", typeof(string), typeof(DateEntryView), null, BindingMode.OneWay);

        /// <summary>
        /// Set by FormatView and read by FormatForValidity, so FormatView has to run before
        /// validity formatting can show the intended colors.
        /// </summary>
        Color ErrorColor, StandardBackgroundColor;
        /// <summary>
        /// Snapshot taken on each binding-context change; ValueChanged compares the current value
        /// against it.
        /// </summary>
        string _initialValue;
        ProfileField _profileField;
        /// <summary>
        /// When non-null this list overrides the definition check in IsValid, and an empty list
        /// counts as valid.
        /// </summary>
        List<string> _validationErrors;

        public DateEntryView()
		{
			InitializeComponent ();
            // Date text starts hidden so the placeholder shows until DateAsString receives a
            // parsable value.
            DateEntry.TextShouldBeInitiallyHidden = true;
            // The error badge starts invisible; FormatForValidity fades it in only when the field
            // is invalid.
            Button.Opacity = 0;
            Button.OverrideScrollViewBehavior = true;
            Button.ClickedHandler = delegate {
                FormFieldHelper.PresentErrorsForFormField(this);
            };
            DateEntry.DateSelected += delegate(object sender, DateChangedEventArgs e) {
                // The invariant culture and fixed month/day/year pattern let the setter's
                // invariant TryParse read the string back to the same date whatever the device
                // locale.
                DateAsString = e.NewDate.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
            };
            DateEntry.Focused += delegate {
                // Clearing the errors re-runs IsValid, which may fall back to the definition check
                // and paint the field invalid; the next call resets it to the normal look while
                // the user edits.
                ValidationErrors = null;
                FormatForValidity(true);
            };
            DateEntry.Unfocused += delegate {
                // Leaving the picker re-evaluates validity and updates the badge and background.
                IsValid();
            };
		}

        /// <summary>
        /// Static, so it applies to every DateEntryView at once; it is read when ProfileField is
        /// assigned.
        /// </summary>
        public static bool UseUpperCaseText { get; set; }

        public string DateAsString
        {
            get
            {
                return (string)GetValue(DateAsStringProperty);
            }
            set
            {
                SetValue(DateAsStringProperty, value);

                DateTime date;
                // Null, empty or unparsable values leave the picker's date unchanged and show the
                // placeholder instead.
                if (!string.IsNullOrEmpty(value) && DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                {
                    // Skipped when equal, so a value that came from the picker itself does not
                    // reassign its date.
                    if (date != DateEntry.Date)
                        DateEntry.Date = date;
                    Placeholder.IsVisible = false;
                    if (DateEntry.Helper != null)
                    {
                        DateEntry.Helper.ShowText();
                    }
                }
                else
                {
                    Placeholder.IsVisible = true;
                    if (DateEntry.Helper != null)
                    {
                        DateEntry.Helper.HideText();
                    }
                }
            }
        }

        public string PlaceholderText
        {
            get { return Placeholder.Placeholder; }
            set { Placeholder.Placeholder = value; }
        }

        /// <summary>
        /// Virtual so a subclass can restyle the invalid state; the badge fades over 250 ms to
        /// opaque when invalid and transparent when valid, and the background switches between the
        /// colors FormatView stored.
        /// </summary>
        public virtual void FormatForValidity(bool valid)
        {
            if (valid)
            {
                Button.FadeTo(0, 250, Easing.Linear);
                Container.BackgroundColor = StandardBackgroundColor;
            }
            else
            {
                Button.FadeTo(1, 250, Easing.Linear);
                Container.BackgroundColor = ErrorColor;
            }
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // A null value stays null, so ValueChanged later treats null and an empty string as
            // different.
            if (GetValue() == null)
            {
                _initialValue = null;
            }
            else
            {
                _initialValue = string.Empty + GetValue();
            }
            if (ShouldValidateOnBindingContextChange)
            {
                IsValid();
            }
        }

        protected override void LayoutChildren(double x, double y, double width, double height)
        {
            base.LayoutChildren(x, y, width, height);

            // Only a 10-unit left inset applies; right, top and bottom are zero. Example: width
            // 300 and height 40 give a 40x40 badge at x 260 and a picker 250 wide starting at x
            // 10.
            var padding = new Thickness(10, 0, 0, 0);

            var buttonx = width - height - padding.Right;
            var buttony = padding.Top;
            var buttonsize = height - padding.Top - padding.Bottom;

            var entryWidth = width - padding.Left - padding.Right;

            AbsoluteLayout.SetLayoutBounds(Button, new Rectangle(buttonx, buttony, buttonsize, buttonsize));

            AbsoluteLayout.SetLayoutBounds(DateEntry, new Rectangle(padding.Left, padding.Top, entryWidth - buttonsize, buttonsize));

            // The placeholder takes the same rectangle as the picker so it sits over the date text
            // when no date is set.
            AbsoluteLayout.SetLayoutBounds(Placeholder, new Rectangle(padding.Left, padding.Top, entryWidth - buttonsize, buttonsize));
        }

        #region IFormField implementation

        public BadgedStateButton ErrorButton
        {
            get
            {
                return Button;
            }
        }

        public bool ShouldValidateOnBindingContextChange
        {
            get;
            set;
        }
        
        public void FormatView(
            Color backgroundColor,
            Color backgroundErrorColor,
            Color textColor,
            string fontFamily,
            string fontAttributes,
            double fontSize)
        {
            // Both background colors are saved for FormatForValidity; the standard one is applied
            // right away so the field starts with the valid look.
            StandardBackgroundColor = backgroundColor;
            Container.BackgroundColor = StandardBackgroundColor;
            DateEntry.TextColor = textColor;
            Placeholder.FontFamily = fontFamily;
            DateEntry.FontFamily = fontFamily;
            Placeholder.FontAttributes = fontAttributes;
            DateEntry.FontAttributes = fontAttributes;
            Placeholder.FontSize = fontSize;
            DateEntry.FontSize = fontSize;
            ErrorColor = backgroundErrorColor;
        }

        public void SetValue(string value)
        {
            DateAsString = value;
        }

        public string GetValue()
        {
            return DateAsString;
        }

        public StyledDatePicker GetDatePicker()
        {
            return DateEntry;
        }


        public void FocusField()
        {
            DateEntry.Focus();
        }

        public void UnfocusField()
        {
            DateEntry.Unfocus();
        }

        public ProfileField ProfileField
        {
            get
            {
                return _profileField;
            }
            // Assigning null only clears the stored field and leaves any existing binding in
            // place.
            set
            {
                _profileField = value;
                if (_profileField != null)
                {
                    var title = _profileField.Definition.Display;
                    if (UseUpperCaseText && title != null) title = title.ToUpper();
                    PlaceholderText = title;
                    // Going through the CLR setter first syncs the picker and placeholder, which a
                    // binding update alone does not do because bindings write the bindable
                    // property directly.
                    SetValue(_profileField.Value);
                    SetBinding(DateAsStringProperty, new Binding("Value", BindingMode.TwoWay));
                    // Setting BindingContext activates the binding and raises
                    // OnBindingContextChanged, which snapshots the initial value.
                    BindingContext = _profileField;
                }
            }
        }

        public bool ValueChanged()
        {
            // string.Equals compares ordinally and treats two nulls as equal.
            return !string.Equals(_initialValue, GetValue());
        }

        /// <summary>
        /// A non-null ValidationErrors list decides by its count; otherwise the definition
        /// validates the field's Value; with neither, the field counts as valid. The result is also
        /// painted via FormatForValidity.
        /// </summary>
        public bool IsValid()
        {
            var valid = true;
            if (ValidationErrors != null)
            {
                valid = ValidationErrors.Count == 0;
            }
            else if (ProfileField != null)
            {
                valid = ProfileField.Definition.IsValid(ProfileField.Value).IsValid;
            }
            FormatForValidity(valid);
            return valid;
        }

        public List<string> ValidationErrors {
            get
            {
                return _validationErrors;
            }
            // Assigning the list immediately re-validates and repaints the field.
            set
            {
                _validationErrors = value;
                IsValid();
            }
        }

        #endregion
    }
}
