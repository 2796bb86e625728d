/*
 * Presents an option profile field as a drop-down picker with an error badge button, storing the
 * selected option's key rather than its displayed text. Keys and Picker.Items are filled in
 * parallel from the option pairs, so an index in one maps to the same option in the other, and
 * SelectionString converts between key and index in both directions. A two-way binding ties
 * SelectionString to the ProfileField's Value. Focus and selection events keep it current and call
 * ValueChangeHandler when the key differs from the one last seen. IsValid paints the badge and
 * background from explicit errors or the definition check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElteVan.Domain.DTO.User.V2;
using Xamarin.Forms;
using ElteVan.GUI.Contracts;
using ElteVan.GUI.Views;

namespace ElteVan.GUI.Profile.FormViews
{
    public partial class PickerEntryView : ContentView, IFormField
	{
        /// <summary>
        /// Holds the option key; bound two-way to the field's Value once a drop-down field is
        /// assigned.
        /// </summary>
        public static readonly BindableProperty SelectionStringProperty = BindableProperty.Create(
            "SelectionString", typeof(string), typeof(PickerEntryView), null, BindingMode.OneWay);
        
        /// <summary>
        /// Set on each binding-context change; ValueChanged compares against it.
        /// </summary>
        public string _initialValue;
        /// <summary>
        /// Key at the last focus or last reported change, so ValueChangeHandler is called only when
        /// the key really changed.
        /// </summary>
        string _prevString;
        ProfileField _profileField;
        List<string> _validationErrors;

        public PickerEntryView()
		{
			InitializeComponent ();
            Keys = new List<string>();
            Button.Opacity = 0;
            Button.ClickedHandler = delegate {
                FormFieldHelper.PresentErrorsForFormField(this);
            };
            Picker.Focused += delegate {
                // Clearing errors re-validates; the next call then forces the normal look while
                // the user picks.
                ValidationErrors = null;
                FormatForValidity(true);
                _prevString = SelectionString;
            };
            Picker.Unfocused += delegate {
                // An index outside Keys, including -1 for no selection, maps to a null key.
                if (Picker.SelectedIndex >= 0 && Picker.SelectedIndex < Keys.Count)
                {
                    SelectionString = Keys[Picker.SelectedIndex];
                }
                else
                {
                    SelectionString = null;
                }
                // The handler is optional and fires only when the key differs from the one
                // captured on focus.
                if (ValueChangeHandler != null)
                {
                    if (!string.Equals(SelectionString, _prevString))
                    {
                        ValueChangeHandler(SelectionString);
                    }
                }
                IsValid();
            };
            // Uses the same mapping as on unfocus so selection changes made while focused update
            // the value at once.
            Picker.SelectedIndexChanged += delegate {
                if (Picker.SelectedIndex >= 0 && Picker.SelectedIndex < Keys.Count)
                {
                    SelectionString = Keys[Picker.SelectedIndex];
                }
                else
                {
                    SelectionString = null;
                }
                if (ValueChangeHandler != null)
                {
                    if (!string.Equals(SelectionString, _prevString))
                    {
                        ValueChangeHandler(SelectionString);
                        _prevString = SelectionString; //update this if they were changed by keyboard
                    }
                }
                IsValid();
            };
        }

        public static bool UseUpperCaseText { get; set; }
        /// <summary>
        /// Must stay index-aligned with Picker.Items; only the ProfileField setter refills both.
        /// </summary>
        public List<string> Keys { get; set; }

        /// <summary>
        /// Both background colors are stored by FormatView and applied by FormatForValidity.
        /// </summary>
        public Color RegularBackgroundColor {
            get;
            set;
        }

        public Color ErrorBackgroundColor {
            get;
            set;
        }

        public string SelectionString
        {
            get
            {
                return (string)GetValue(SelectionStringProperty);
            }
            set
            {
                SetValue(SelectionStringProperty, value);
                if (value != null)
                {
                    // A key missing from Keys makes IndexOf return -1, which clears the selection
                    // while the property still holds that key.
                    Picker.SelectedIndex = Keys.IndexOf(value);
                }
                else
                {
                    Picker.SelectedIndex = -1;
                }
            }
        }

        /// <summary>
        /// Receives the new key, or null when nothing is selected.
        /// </summary>
        public Action<string> ValueChangeHandler { get; set; }

        #region Form Field

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // Null stays null, so ValueChanged treats null and an empty string as different.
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
            if (ShouldValidateOnBindingContextChange)
            {
                IsValid();
            }
        }

        protected override void LayoutChildren(double x, double y, double width, double height)
        {
            base.LayoutChildren(x, y, width, height);

            // Same geometry as DateEntryView: width 300 and height 40 give a 40x40 badge at x 260
            // and a picker 250 wide at x 10.
            var padding = new Thickness(10, 0, 0, 0);

            var buttonx = width - height - padding.Right;
            var buttony = padding.Top;
            var buttonsize = height - padding.Top - padding.Bottom;

            var entryWidth = width - padding.Left - padding.Right;

            AbsoluteLayout.SetLayoutBounds(Button, new Rectangle(buttonx, buttony, buttonsize, buttonsize));

            AbsoluteLayout.SetLayoutBounds(Picker, new Rectangle(padding.Left, padding.Top, entryWidth - buttonsize, buttonsize));
        }

        #endregion

        #region IFormField implementation

        public bool ShouldValidateOnBindingContextChange
        {
            get;
            set;
        }

        public BadgedStateButton ErrorButton
        {
            get
            {
                return Button;
            }
        }

        public ProfileField ProfileField {
            get {
                return _profileField;
            }
            set {
                _profileField = value;
                if (_profileField != null)
                {
                    // Only drop-down option definitions set the view up; any other definition is
                    // stored without title, items, value or binding.
                    var optionProfileField = _profileField.Definition as OptionProfileField;
                    if (optionProfileField != null && optionProfileField.DisplayType == OptionDisplayType.DropDown)
                    {
                        var uppercase = PickerEntryView.UseUpperCaseText;
                        var title = _profileField.Definition.Display;
                        // Uppercasing applies to the title and displayed option text only; keys
                        // stay as given so they still match the stored Value.
                        Picker.Title = uppercase ? title.ToUpper() : title;
                        // Both lists are cleared before refilling so indexes stay aligned if the
                        // field is reassigned.
                        Keys.Clear();
                        Picker.Items.Clear();
                        foreach (var pair in optionProfileField.Pairs)
                        {
                            Keys.Add(pair.Key);
                            var display = pair.Value;
                            if (uppercase)
                            {
                                display = display.ToUpper();
                            }
                            Picker.Items.Add(display);
                        }
                        // Setting the value after the items exist lets the key resolve to its
                        // index; the CLR setter is used because bindings write the bindable
                        // property directly and skip the index sync.
                        SetValue(ProfileField.Value);
                        SetBinding(PickerEntryView.SelectionStringProperty, new Binding("Value", BindingMode.TwoWay));
                        BindingContext = _profileField;
                    }
                }
            }
        }

        public string GetValue()
        {
            return SelectionString;
        }

        public void SetValue(string value)
        {
            SelectionString = value;
        }

        public bool ValueChanged()
        {
            return !string.Equals(_initialValue, GetValue());
        }

        public void FormatView(Color backgroundColor,
                               Color backgroundErrorColor,
                               Color textColor,
                               string fontFamily,
                               string fontAttributes,
                               double fontSize)
        {
            // A transparent picker lets the container color show through, so the regular and error
            // backgrounds are what the user sees.
            Picker.BackgroundColor = Color.Transparent;
            Picker.TextColor = textColor;
            Container.BackgroundColor = backgroundColor;
            Picker.FontFamily = fontFamily;
            Picker.FontSize = fontSize;
            Picker.FontAttributes = fontAttributes;
            RegularBackgroundColor = backgroundColor;
            ErrorBackgroundColor = backgroundErrorColor;
            Container.BackgroundColor = RegularBackgroundColor;
        }

        public void FormatForValidity(bool valid)
        {
            if (valid)
            {
                Button.FadeTo(0, 250, Easing.Linear);
                Container.BackgroundColor = RegularBackgroundColor;
            }
            else
            {
                Button.FadeTo(1, 250, Easing.Linear);
                Container.BackgroundColor = ErrorBackgroundColor;
            }
        }
        /// <summary>
        /// A non-null error list decides by its count, else the definition checks the Value, else
        /// the field counts as valid.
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

        public void FocusField()
        {
            Picker.Focus();
        }

        public void UnfocusField()
        {
            Picker.Unfocus();
        }

        public List<string> ValidationErrors {
            get
            {
                return _validationErrors;
            }
            set
            {
                // Setting the list immediately re-validates and repaints the field.
                _validationErrors = value;
                IsValid();
            }
        }

        #endregion
    }
}
