/*
 * A Xamarin.Forms form field that shows the option pairs of an option-type profile field as a row
 * of equal-width toggle buttons and holds the chosen key in a two-way bindable string. Setting
 * ProfileField builds one BadgedStateButton per pair and seeds ValueString from the field's value.
 * It then binds ValueString to the field's Value and makes the field the binding context. Button
 * clicks go through the ValueString setter, which focuses the matching button or clears the
 * selection. The IFormField members snapshot the value for change detection and validate it from
 * explicit errors or from the field definition.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ElteVan.Domain.DTO.User.V2;
using ElteVan.GUI.Views;
using ElteVan.GUI.Models;
using ElteVan.GUI.Contracts;
using ElteVan.GUI.Helpers;

namespace ElteVan.GUI.Profile.FormViews
{
	public partial class RadioEntryView : ContentView, IFormField
	{
		/// <summary>
		/// Horizontal gap in layout units between neighbouring buttons, subtracted from the width
		/// in LayoutChildren.
		/// </summary>
		public static readonly int Spacing = 10;

		public RadioEntryView ()
		{
			InitializeComponent ();
		}

		/// <summary>
		/// These static styles are read only while the ProfileField setter builds buttons, so they
		/// must be set before a field is assigned.
		/// </summary>
		public static bool UseUpperCaseText { get; set; }
		public static Color SelectedButtonColor { get; set; }
		public static Color SelectedTextColor { get; set; }
		public static Color UnselectedTextColor { get; set; }

		/// <summary>
		/// Filled in the order buttons are added to Container, so a key's index in this list is
		/// also its button's child index.
		/// </summary>
		private List<string> _keys = null;

		public static readonly BindableProperty ValueStringProperty = BindableProperty.Create<RadioEntryView, string>( view => view.ValueString, default(string), BindingMode.TwoWay);
		public string ValueString
		{
			get { return (string)GetValue (ValueStringProperty); }
			set
			{
				// A different value stores a known key and focuses its button; an unknown key
				// stores null, and its IndexOf result of -1 leaves every button unfocused.
				// Example: keys ["a","b"], value "b" gives index 1, so the second button is
				// focused.
				if (!string.Equals(ValueString, value))
				{
					var index = _keys.IndexOf(value);

					if (index >= 0)
					{
						SetValue(ValueStringProperty, value);
					}
					else
					{
						SetValue(ValueStringProperty, (string)null);
					}

					FocusButton(index);
				}
				else if (_changeFromButton)
				{
					// The same value arriving from a click means the selected button was pressed
					// again, so the selection is cleared and the buttons act as deselectable
					// toggles.
					SetValue(ValueStringProperty, (string)null);
					FocusButton(-1);
				}
			}
		}

		/// <summary>
		/// Focuses the button at index and shows every other one as standard; -1 focuses none.
		/// </summary>
		void FocusButton(int index)
		{
			for (var i = 0; i < Container.Children.Count; i++)
			{
				var buttonView = Container.Children [i] as BadgedStateButton;

				if (buttonView != null)
				{
					if (i == index)
					{
						buttonView.State = GUIComponentState.Focused;
					}
					else
					{
						buttonView.State = GUIComponentState.Standard;
					}
				}
			}
		}

		protected override void LayoutChildren (double x, double y, double width, double height)
		{
			base.LayoutChildren (x, y, width, height);

			if (Container.Children.Count > 0)
			{
				var count = Container.Children.Count;
				// Example: width 320 with 3 buttons gives (320 - 2*10) / 3 = 100, so the buttons
				// sit at x 0, 110 and 220.
				var buttonWidth = (width - ((count - 1) * Spacing)) / count;

				for (var i = 0; i < Container.Children.Count; i++)
				{
					var view = Container.Children [i];
					var positionX = (i * buttonWidth) + (i * Spacing);

					AbsoluteLayout.SetLayoutBounds (view, new Rectangle (positionX, 0, buttonWidth, height));
				}
			}
		}

		private string _initialValue = null;
		/// <summary>
		/// Records the current value as the baseline that ValueChanged compares against.
		/// </summary>
		protected override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged();

			if (GetValue() == null)
			{
				_initialValue = null;
			}
			else
			{
				_initialValue = string.Empty + GetValue ();
			}

			if (ShouldValidateOnBindingContextChange)
			{
				IsValid ();
			}
		}

		/// <summary>
		/// Stored by FormatView and read only when labels are built, so FormatView must run before
		/// ProfileField is set.
		/// </summary>
		protected Color _textColor;
		protected string _fontFamily;
		protected string _fontAttributes;
		protected double _fontSize;

		#region IFormField implementation

		/// <summary>
		/// Empty hook for subclasses; IsValid passes its result here.
		/// </summary>
		public virtual void FormatForValidity (bool valid)
		{

		}

		/// <summary>
		/// True only while a click handler assigns ValueString, so the setter can tell a repeat
		/// click from a binding update.
		/// </summary>
		private bool _changeFromButton = false;

		public void SetValue (string value)
		{
			ValueString = value;
		}

		public string GetValue ()
		{
			return ValueString;
		}

		public bool ValueChanged ()
		{
			return !string.Equals (_initialValue, GetValue ());
		}

		public void FocusField ()
		{

		}

		public void UnfocusField ()
		{

		}

		public void FormatView (Color backgroundColor, Color backgroundErrorColor, Color textColor, string fontFamily, string fontAttributes, double fontSize)
		{
			_textColor = textColor;
			_fontFamily = fontFamily;
			_fontAttributes = fontAttributes;
			_fontSize = fontSize;
		}

		public bool ShouldValidateOnBindingContextChange { get; set; }

		public BadgedStateButton ErrorButton
		{
			get
			{
				return null;
			}
		}

		private ProfileField _profileField;

		public ProfileField ProfileField
		{
			get
			{
				return _profileField;
			}
			set
			{
				_profileField = value;

				if (_profileField != null)
				{
					if (_profileField.Definition.FieldType == ProfileFieldType.Option)
					{
						var option = _profileField.Definition as OptionProfileField;

						if (option != null)
						{
							_keys = new List<string> ();

							foreach (var pair in option.Pairs)
							{
								_keys.Add (pair.Key);

								var badgedStateButton = new BadgedStateButton ();
								badgedStateButton.GetBadge ().IsVisible = false;
								badgedStateButton.GetBackingView ().StrokeColor = UnselectedTextColor;
								badgedStateButton.GetBackingView ().StrokeWidth = 1;
								badgedStateButton.StandardBackgroundColor = Color.Transparent;
								badgedStateButton.FocusedBackgroundColor = SelectedButtonColor;

								// The click is routed through ValueString so that focusing and the
								// two-way binding behave the same as for any other change.
								badgedStateButton.ClickedHandler = () => 
								{
									_changeFromButton = true;
									ValueString = pair.Key;
									_changeFromButton = false;
								};

								var buttonLabel = new CustomFontStateLabel ();
								buttonLabel.FontFamily = _fontFamily;
								buttonLabel.FontAttributes = FontAttributeConverter.ConvertFrom (_fontAttributes);
								buttonLabel.FontSize = _fontSize;
								buttonLabel.StandardColor = UnselectedTextColor;
								buttonLabel.DepressedColor = UnselectedTextColor;
								buttonLabel.FocusedColor = SelectedTextColor;

								if (UseUpperCaseText)
								{
									buttonLabel.Text = pair.Value.ToUpper ();
								}
								else
								{
									buttonLabel.Text = pair.Value;
								}

								AbsoluteLayout.SetLayoutFlags (buttonLabel, AbsoluteLayoutFlags.PositionProportional);
								// Centres the label inside the button at its natural size.
								AbsoluteLayout.SetLayoutBounds (buttonLabel, new Rectangle (0.5, 0.5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));

								var childLayout = new AbsoluteLayout ();
								childLayout.Children.Add (buttonLabel);

								badgedStateButton.ContentView = childLayout;

								Container.Children.Add (badgedStateButton);
							}
						}
					}

					// The value is pushed before the binding exists, so the buttons show it at
					// once; the binding to "Value" on the field then keeps both sides in sync.
					ValueString = _profileField.Value;

					SetBinding (RadioEntryView.ValueStringProperty, new Binding ("Value", BindingMode.TwoWay));

					BindingContext = _profileField;
				}
			}
		}

		private bool _validating = false;
		private bool _resultOfValidation = false;

		public bool IsValid ()
		{
			// Guard against re-entry: clearing ValidationErrors below calls IsValid again through
			// its setter, and that nested call returns the result already stored.
			if (_validating)
			{
				return _resultOfValidation;
			}

			_validating = true;

			var isValid = true;

			// Explicit errors take precedence over the definition's own check, and they are
			// cleared afterwards, so they count for one validation only.
			if (ValidationErrors != null)
			{
				isValid = ValidationErrors.Count == 0;
			}
			else if (ProfileField != null)
			{
				isValid = ProfileField.Definition.IsValid (ProfileField.Value).IsValid;	
			}

			_resultOfValidation = isValid;
			ValidationErrors = null;
			FormatForValidity (isValid);

			_validating = false;
			return isValid;
		}

		private List<string> _validationErrors;

		public List<string> ValidationErrors
		{
			get
			{
				return _validationErrors;
			}
			set
			{
				// The comparison is by reference, so assigning any new list, even an empty one,
				// triggers validation.
				if (_validationErrors != value)
				{
					_validationErrors = value;
					IsValid ();
				}
			}
		}

		#endregion
	}
}
