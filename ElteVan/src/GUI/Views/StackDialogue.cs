/*
 * Padded vertical dialogue with a centred bold message above a row of momentary boolean buttons,
 * spanning its parent's full width inside an AbsoluteLayout. Text and background colours default
 * lazily to stylesheet values. Each change re-runs UpdateFormatting, which colours the message and
 * the buttons.
 */
using Xamarin.Forms;

namespace ElteVan.GUI.Views
{
	public class StackDialogue : StackLayout
	{
		Label _messageLabel;
		HorizontalRadioButton<bool> _buttons;
		Color? _dialogueTextColor;
		Color? _dialogueBackgroundColor;

		public StackDialogue() : base()
		{
			Padding = new Thickness(20, 20, 20, 20);
			Spacing = 20;

			Children.Add(MessageLabel);
			Children.Add(Buttons);

			// Reading both colour properties here makes their defaults resolve and apply during
			// construction.
			UpdateFormatting();

			// Proportional width 1 with automatic height at the origin gives a full-width
			// dialogue.
			AbsoluteLayout.SetLayoutFlags(this, AbsoluteLayoutFlags.WidthProportional);
			AbsoluteLayout.SetLayoutBounds(this, new Rectangle(0, 0, 1, AbsoluteLayout.AutoSize));
		}

		public Label MessageLabel
		{
			get
			{
				if (_messageLabel == null)
				{
					_messageLabel = new Label();
					_messageLabel.HorizontalTextAlignment = TextAlignment.Center;
					_messageLabel.FontFamily = AppStylesheet.FontFromKey("Bold");
					_messageLabel.FontAttributes = AppStylesheet.FontAttributeFromFontKey("Bold");
				}
				return _messageLabel;
			}
		}

		public string Message
		{
			get
			{
				return MessageLabel.Text;
			}
			set
			{
				MessageLabel.Text = value;
			}
		}

		public HorizontalRadioButton<bool> Buttons
		{
			get
			{
				if (_buttons == null)
				{
					_buttons = new HorizontalRadioButton<bool>();
					_buttons.Momentary = true;
					_buttons.ButtonHeight = AppStylesheet.SmallButtonHeight;
					_buttons.ButtonSpacing = 10;
					_buttons.BorderWidth = 1;
				}
				return _buttons;
			}
		}

		public Color DialogueTextColor
		{
			get
			{
				if (!_dialogueTextColor.HasValue)
				{
					// The default is written through the setter, whose UpdateFormatting reads this
					// getter again. By then the field has a value, so the recursion stops.
					_dialogueTextColor = AppStylesheet.ButtonFontColor;
					DialogueTextColor = _dialogueTextColor.Value;
				}
				return _dialogueTextColor.Value;
			}
			set
			{
				_dialogueTextColor = value;
				UpdateFormatting();
			}
		}

		public Color DialogueBackgroundColor
		{
			get
			{
				if (!_dialogueBackgroundColor.HasValue)
					DialogueBackgroundColor = AppStylesheet.ColorFromKey("PrimaryAccentColor");
				return _dialogueBackgroundColor.Value;
			}
			set
			{
				_dialogueBackgroundColor = value;
				UpdateFormatting();
			}
		}

		void UpdateFormatting()
		{
			// Outline and selected fill use the text colour, while the selected label uses the
			// background colour, so a selected button appears inverted.
			Buttons.BorderColor = DialogueTextColor;
			Buttons.SelectedColor = DialogueTextColor;
			Buttons.SelectedTextColor = DialogueBackgroundColor;
			Buttons.UnselectedColor = Color.Transparent;
			Buttons.UnselectedTextColor = DialogueTextColor;
			MessageLabel.TextColor = DialogueTextColor;
		}
	}
}
