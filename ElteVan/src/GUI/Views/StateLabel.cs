using System;

using Xamarin.Forms;


using ElteVan.GUI.Models;
using ElteVan.GUI.Contracts;

namespace ElteVan.GUI.Views
{

	/// <summary>
	/// A Label whose TextColor follows State, and shows DisabledColor while Enabled is false.
	/// </summary>
	public class StateLabel : Label, IControlState
	{
		public StateLabel()
		{
		}
		public static readonly Color DefaultStandardColor = Color.Black;
		public static readonly Color DefaultDepressedColor = Color.Blue;
		public static readonly Color DefaultFocusedColor = Color.Red;
		/// <summary>
		/// Eight-digit hex puts alpha first, so this is half-transparent white.
		/// </summary>
		public static readonly Color DefaultDisabledColor = Color.FromHex ("#80FFFFFF");

		public static readonly BindableProperty StandardColorProperty =
			BindableProperty.Create(
				propertyName: "StandardColor",
				returnType: typeof(Color),
				declaringType: typeof(StateLabel),
				defaultValue: DefaultStandardColor);

		/// <summary>
		/// Gets or sets the color of the standard.
		/// </summary>
		/// <value>The color of the standard.</value>
		public Color StandardColor
		{
			set { SetValue(StandardColorProperty, value); }
			get { return (Color)GetValue(StandardColorProperty); }
		}

		public static readonly BindableProperty FocusedColorProperty =
			BindableProperty.Create(
				propertyName: "FocusedColor",
				returnType: typeof(Color),
				declaringType: typeof(StateLabel),
				defaultValue: DefaultFocusedColor);

		/// <summary>
		/// Gets or sets the color of the focused.
		/// </summary>
		/// <value>The color of the focused.</value>
		public Color FocusedColor
		{
			set { SetValue(FocusedColorProperty, value); }
			get { return (Color)GetValue(FocusedColorProperty); }
		}

		public static readonly BindableProperty DisabledColorProperty =
			BindableProperty.Create(
				propertyName: "DisabledColor",
				returnType: typeof(Color),
				declaringType: typeof(StateLabel),
				defaultValue: DefaultDisabledColor);

		/// <summary>
		/// Gets or sets the color of the disabled.
		/// </summary>
		/// <value>The color of the disabled.</value>
		public Color DisabledColor
		{
			set { SetValue(DisabledColorProperty, value); }
			get { 
				return (Color)GetValue (DisabledColorProperty); 
			}
		}

		public static readonly BindableProperty DepressedColorProperty =
			BindableProperty.Create(
				propertyName: "DepressedColor",
				returnType: typeof(Color),
				declaringType: typeof(StateLabel),
				defaultValue: DefaultDepressedColor);

		/// <summary>
		/// Gets or sets the color of the depressed.
		/// </summary>
		/// <value>The color of the depressed.</value>
		public Color DepressedColor
		{
			set { SetValue(DepressedColorProperty, value); }
			get { return (Color)GetValue(DepressedColorProperty); }
		}

		public static readonly BindableProperty StateProperty =
			BindableProperty.Create(
				propertyName: "State",
				returnType: typeof(GUIComponentState),
				declaringType: typeof(StateLabel),
				defaultValue: GUIComponentState.Standard);

		/// <summary>
		/// Gets or sets the state.
		/// </summary>
		/// <value>The state.</value>
		public GUIComponentState State
		{
			set 
			{ 
				SetValue(StateProperty, value);

				// While disabled the state is only stored and TextColor is left untouched.
				if (Enabled)
				{
					
					switch (value)
					{
					case GUIComponentState.Standard:
						TextColor = StandardColor;
						break;
					case GUIComponentState.Focused:
						TextColor = FocusedColor;
						break;
					case GUIComponentState.Depressed:
						TextColor = DepressedColor;
						break;
					default:
						break;
					}
				}
			}

			get { return (GUIComponentState)GetValue(StateProperty); }
		}

		public static readonly BindableProperty EnabledProperty =
			BindableProperty.Create(
				propertyName: "Enabled",
				returnType: typeof(bool),
				declaringType: typeof(StateLabel),
				defaultValue: true);

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="ElteVan.GUI.Views.StateLabel"/> enabled.
		/// </summary>
		/// <value><c>true</c> if enabled; otherwise, <c>false</c>.</value>
		public bool Enabled
		{
			set 
			{ 
				SetValue(EnabledProperty, value);

				if (value) {
					// Re-enabling replays the stored state to restore its colour.
					State = this.State;
				} else {
					TextColor = DisabledColor;
				}

			}
			get { return (bool)GetValue(EnabledProperty); }
		}

		protected override void OnPropertyChanged (string propertyName)
		{
			base.OnPropertyChanged (propertyName);

			// TextColor also contains Color, so the State setter's own write comes back here; it
			// stops because SetValue raises no change for an equal value. TextColor set from
			// outside is replaced by the state colour while enabled. While disabled this does
			// nothing, so a new DisabledColor shows only on the next Enabled = false.
			if (propertyName.Contains ("Color")) {
				State = this.State;
			}
		}
	}



}
