/*
 * Image controls that switch their Source and Opacity according to a GUIComponentState and an
 * enabled flag. StateImage holds separate image sources for the standard, focused and disabled
 * looks. Setting State picks a source while enabled. Setting Enabled either reapplies the current
 * State or shows the disabled source. Any change to a property whose name contains "Image"
 * reapplies State, so a new source shows at once. RoundedStateImage adds corner radius and stroke
 * properties that this code only stores.
 */
using System;

using Xamarin.Forms;

using ElteVan.GUI.Models;
using ElteVan.GUI.Contracts;

namespace ElteVan.GUI.Views
{

	public class StateImage : Image, IControlState
	{
		public StateImage()
		{
			Aspect = Aspect.AspectFit;
		}

		public static readonly ImageSource DefaultStandardImageSource = ImageSource.FromFile ("placeholder.png");
		public static readonly ImageSource DefaultDepressedImageSource = ImageSource.FromFile ("placeholderfocused.png");
		public static readonly ImageSource DefaultFocusedImageSource = ImageSource.FromFile ("placeholderfocused.png");
		public static readonly ImageSource DefaultDisabledImageSource = ImageSource.FromFile ("placeholderdisabled.png");

		/// <summary>
		/// Each image source defaults to null, so until one is assigned the matching state sets
		/// Source to null.
		/// </summary>
		public static readonly BindableProperty StandardImageSourceProperty =
			BindableProperty.Create(
				propertyName: "StandardImageSource",
				returnType: typeof(ImageSource),
				declaringType: typeof(StateImage),
				defaultValue: null);

		public ImageSource StandardImageSource
		{
			set { SetValue(StandardImageSourceProperty, value); }
			get { return (ImageSource)GetValue(StandardImageSourceProperty); }
		}

		public static readonly BindableProperty FocusedImageSourceProperty =
			BindableProperty.Create(
				propertyName: "FocusedImageSource",
				returnType: typeof(ImageSource),
				declaringType: typeof(StateImage),
				defaultValue: null);

		public ImageSource FocusedImageSource
		{
			set { SetValue(FocusedImageSourceProperty, value); }
			get { return (ImageSource)GetValue(FocusedImageSourceProperty); }
		}

		public static readonly BindableProperty DisabledImageSourceProperty =
			BindableProperty.Create(
				propertyName: "DisabledImageSource",
				returnType: typeof(ImageSource),
				declaringType: typeof(StateImage),
				defaultValue: null);

		public ImageSource DisabledImageSource
		{
			set { SetValue(DisabledImageSourceProperty, value); }
			get { return (ImageSource)GetValue(DisabledImageSourceProperty); }
		}

		public static readonly BindableProperty StateProperty =
			BindableProperty.Create(
				propertyName: "State",
				returnType: typeof(GUIComponentState),
				declaringType: typeof(StateImage),
				defaultValue: GUIComponentState.Standard);

		public GUIComponentState State
		{
			set 
			{ 
				SetValue(StateProperty, value);

				// While disabled, the new state is stored but not shown. Enabling later replays it
				// through this setter.
				if (Enabled)
				{
					switch (value)
					{
					case GUIComponentState.Standard:
						Source = StandardImageSource;
						Opacity = 1.0;
						break;
					case GUIComponentState.Focused:
						Source = FocusedImageSource;
						Opacity = 1.0;
						break;
					// Depressed reuses the standard image at half opacity instead of a separate
					// image.
					case GUIComponentState.Depressed:
						Source = StandardImageSource;
						Opacity = 0.5;
						break;
					// Any other state value leaves Source and Opacity unchanged.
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
				declaringType: typeof(StateImage),
				defaultValue: true);

		public bool Enabled
		{
			set 
			{ 
				SetValue(EnabledProperty, value);

				// Reassigning State runs its setter again, which restores the source and opacity
				// for the stored state.
				if (value) {
					State = this.State;
				} else {
					// Opacity is not reset here, so an image disabled while Depressed stays at 0.5
					// opacity.
					Source = DisabledImageSource;
				}

			}
			get { return (bool)GetValue(EnabledProperty); }
		}


		protected override void OnPropertyChanged (string propertyName)
		{
			base.OnPropertyChanged (propertyName);

			// This matches names such as StandardImageSource, so replacing the image for the
			// current state shows immediately. The State setter's SetValue also raises this
			// method, but neither "State" nor "Source" contains "Image", so the method does not
			// recurse.
			if (propertyName.Contains ("Image")) {
				State = this.State;
			}
		}
	}

	/// <summary>
	/// Adds corner radius and stroke properties with zero and transparent defaults; nothing in this
	/// class applies them to the image.
	/// </summary>
	public class RoundedStateImage : StateImage
	{
		public RoundedStateImage()
		{
		}

		public static readonly double DefaultCornerRadius = 0;
		public static readonly double DefaultStrokeWidth = 0;
		public static readonly Color DefaultStrokeColor = Color.Transparent;

		public static readonly BindableProperty CornerRadiusProperty =
			BindableProperty.Create(
				propertyName: "CornerRadius",
				returnType: typeof(double),
				declaringType: typeof(RoundedStateImage),
				defaultValue: DefaultCornerRadius);

		public double CornerRadius
		{
			set { SetValue(CornerRadiusProperty, value); }
			get { return (double)GetValue(CornerRadiusProperty); }
		}

		public static readonly BindableProperty StrokeWidthProperty =
			BindableProperty.Create(
				propertyName: "StrokeWidth",
				returnType: typeof(double),
				declaringType: typeof(RoundedStateImage),
				defaultValue: DefaultStrokeWidth);

		public double StrokeWidth
		{
			set { SetValue(StrokeWidthProperty, value); }
			get { return (double)GetValue(StrokeWidthProperty); }
		}

		public static readonly BindableProperty StrokeColorProperty =
			BindableProperty.Create(
				propertyName: "StrokeColor",
				returnType: typeof(Color),
				declaringType: typeof(RoundedStateImage),
				defaultValue: DefaultStrokeColor);

		public Color StrokeColor
		{
			set { SetValue(StrokeColorProperty, value); }
			get { return (Color)GetValue(StrokeColorProperty); }
		}

	}

}
