/*
 * A form field that wraps a StyledEntry together with an error button and shows whether the field
 * is valid through the button's opacity and the container's background colour. Validity comes from
 * an externally assigned ValidationErrors list when one is set, and otherwise from the bound
 * ProfileField's definition. Focusing the field clears errors and shows it as valid; losing focus
 * validates it again. Assigning ProfileField sets the placeholder, binds the entry text two-way to
 * the field's Value and makes the field the binding context. FormatView must be called to give the
 * two background colours a value.
 */
using System;
using Xamarin.Forms;
using System.Collections.Generic;
using ElteVan.GUI.Views;
using ElteVan.GUI.Contracts;
using ElteVan.Domain.DTO.User.V2;

namespace ElteVan.GUI.Profile.FormViews
{
    public partial class TextEntryView : ContentView, IFormField
    {
        /// <summary>
        /// Holds the result of the latest TextChanged event only. For example, typing "a" and then
        /// deleting it leaves this true, because the last event went from "a" to "".
        /// </summary>
        private bool _valueChanged = false;
        private ProfileField _profileField = null;

        /// <summary>
        /// Defaults to false. It is read only during layout, where it hides the button and gives
        /// the entry the button's width.
        /// </summary>
        public static readonly BindableProperty IgnoreButtonProperty = BindableProperty.Create ("IgnoreButton", typeof(bool), typeof(TextEntryView), false, BindingMode.OneWay, null, null);
        public bool IgnoreButton {
            get { return (bool)GetValue (IgnoreButtonProperty); }
            set { SetValue (IgnoreButtonProperty, value); }
        }
            
        /// <summary>
        /// Both colours are assigned by FormatView. Until then FormatForValidity applies Color's
        /// default value.
        /// </summary>
        public Color RegularBackgroundColor;
        public Color ErrorBackgroundColor;

        /// <summary>
        /// Null and empty mean different things here. Null makes IsValid fall back to the
        /// ProfileField definition; an empty list counts as valid.
        /// </summary>
        private List<string> _validationErrors = null;

        /// <summary>
        /// The 250 ms fade is started but not awaited, so the background colour changes before the
        /// button has finished fading.
        /// </summary>
        public virtual void FormatForValidity(bool valid) {
            if (valid) {
                Button.FadeTo (0, 250, Easing.Linear);
                Container.BackgroundColor = RegularBackgroundColor;
            } else {
                Button.FadeTo (1, 250, Easing.Linear);
                Container.BackgroundColor = ErrorBackgroundColor;
            }
        }

        /// <summary>
        /// Static, so it is shared by every instance. It is read only when ProfileField is
        /// assigned, so changing it later leaves existing placeholders as they are.
        /// </summary>
        public static bool UseUpperCaseText { get; set; }

        public TextEntryView()
        {
            InitializeComponent();

            // The button starts fully transparent. It becomes visible only when
            // FormatForValidity(false) fades it to opacity 1.
            Button.GetBadge().IsVisible = false;
            Button.Opacity = 0;
            Button.OverrideScrollViewBehavior = true;

            Button.ClickedHandler = () => {
                FormFieldHelper.PresentErrorsForFormField (this);
            };

            // Assigning null runs IsValid through the setter, which may format the field as
            // invalid from its definition. The explicit FormatForValidity(true) that follows
            // overrides that, so no error is shown while the user is editing.
            TextEntry.Focused += (sender, e) => {
                ValidationErrors = null;
                FormatForValidity (true);
            };
            // Because focusing cleared ValidationErrors, this check uses the ProfileField
            // definition unless errors were assigned again in the meantime.
            TextEntry.Unfocused += (sender, e) => {
                IsValid ();
            };
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Assigning ProfileField sets BindingContext, so when this flag is on, assigning a
            // field validates it at once.
            if(ShouldValidateOnBindingContextChange)
            {
                IsValid ();
            }

            // Change tracking begins only after the first binding-context change, so edits made
            // before then do not set _valueChanged.
            TextEntry.TextChanged += (object sender, TextChangedEventArgs e) => {
                _valueChanged = ! string.Equals (e.OldTextValue, e.NewTextValue);
            };
        }

        public StyledEntry GetEntry() {
            return TextEntry;
        }

        public void SetValue(string value) {
            TextEntry.Text = value;
        }

        public string GetValue() {
            return TextEntry.Text;
        }

        public bool ValueChanged() {
            return _valueChanged;
        }

        /// <summary>
        /// The left padding is 10 and the other sides are 0. For width 300 and height 40: buttonX
        /// is 260 and dimen is 40, giving a 40×40 button at (260,0) and an entry 250 wide at
        /// (10,0). With IgnoreButton set, the button gets zero size and the entry is 280 wide.
        /// </summary>
        protected override void LayoutChildren (double x, double y, double width, double height)
        {
            base.LayoutChildren (x, y, width, height);

            var newPadding = new Thickness(10, 0, 0, 0);

            var buttonX = width - height - newPadding.Right;
            var buttonY = newPadding.Top;
            var dimen = height - newPadding.Top - newPadding.Bottom;

            var entryWidth = width - newPadding.Left - newPadding.Right;

            if (IgnoreButton) {
                Button.IsVisible = false;
                AbsoluteLayout.SetLayoutBounds (Button, new Rectangle (buttonX, buttonY, 0, 0));
                AbsoluteLayout.SetLayoutBounds (TextEntry, new Rectangle (newPadding.Left, newPadding.Top, entryWidth - 10, dimen));
            } else {
                AbsoluteLayout.SetLayoutBounds (Button, new Rectangle (buttonX, buttonY, dimen, dimen));
                AbsoluteLayout.SetLayoutBounds (TextEntry, new Rectangle (newPadding.Left, newPadding.Top, entryWidth - dimen, dimen));
            }
        }

        public void FocusField() {
            TextEntry.Focus ();
        }

        public void UnfocusField() {
            TextEntry.Unfocus ();
        }

        public bool ShouldValidateOnBindingContextChange {
            get;
            set;
        }

        public BadgedStateButton ErrorButton {
            get {
                return Button;
            }
        }

        /// <summary>
        /// On a non-null assignment, the binding path "Value" resolves against the field, because
        /// the field becomes BindingContext straight after. Entry edits therefore write to
        /// ProfileField.Value. Assigning null only clears the stored reference; the earlier binding
        /// and placeholder stay in place.
        /// </summary>
        public ProfileField ProfileField { 
            get {
                return _profileField;
            }
            set { 
                _profileField = value;
                if (_profileField != null) {
                    var upperTitle = _profileField.Definition.Display;
                    if (UseUpperCaseText) {
                        upperTitle = upperTitle.ToUpper ();
                    }
                    GetEntry ().Placeholder = upperTitle;
                    GetEntry ().SetBinding (Entry.TextProperty, new Binding ("Value", BindingMode.TwoWay));
                    BindingContext = _profileField;
                }
            }
        }

        /// <summary>
        /// The entry is made transparent so that Container's colour shows through behind it. Both
        /// colours are stored for later use by FormatForValidity.
        /// </summary>
        public void FormatView(Color backgroundColor, Color backgroundErrorColor, Color textColor, string fontFamily, string fontAttributes, double fontSize) {
            TextEntry.BackgroundColor = Color.Transparent;
            TextEntry.TextColor = textColor;
            Container.BackgroundColor = backgroundColor;
            TextEntry.FontFamily = fontFamily;
            TextEntry.FontSize = fontSize;
            TextEntry.FontAttributes = fontAttributes;
            RegularBackgroundColor = backgroundColor;
            ErrorBackgroundColor = backgroundErrorColor;
            Container.BackgroundColor = RegularBackgroundColor;
        }

        /// <summary>
        /// Is Valid method will check the validity of the form and adjust the view accordingly if an error exists
        /// </summary>
        public bool IsValid() {
            // A non-null ValidationErrors list wins over the definition. For example, ["x"] is
            // invalid even when Value passes Definition.IsValid. With neither a list nor a
            // ProfileField, the field counts as valid.
            var isValid = true;
            if (ValidationErrors != null) {
                isValid = ValidationErrors.Count == 0;
            } else if(ProfileField != null) {
                var validationResult = ProfileField.Definition.IsValid (ProfileField.Value);
                isValid = validationResult.IsValid;
            }
            FormatForValidity (isValid);
            return isValid;
        }

        /// <summary>
        /// Validation errors for this field. Setting them re-validates the field and updates the error button
        /// and the background accordingly. Text entry also makes a call to validate itself when it's been unfocused.
        /// </summary>
        public List<string> ValidationErrors {
            get {
                return _validationErrors;
            }
            // Assigning a list re-runs IsValid at once, so the error button and background update
            // as soon as errors are set.
            set {
                _validationErrors = value;
                IsValid ();
            }
        }
    }
}
