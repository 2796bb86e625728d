using System;
using ElteVan.Domain.Services;
// Shouldn't use the Xamarin Forms stuff inside the style sheet but
// we can hopefully find a compromise since this is really handy...
using Xamarin.Forms;

namespace ElteVan.GUI.Contracts {
    /// <summary>
    /// Resolved app styling values.
    /// </summary>
    public interface IStylesheet {

        //flag indicating whether or not to upper-case the text
        bool UseUppercaseText { get;}

        //font vars
        String FontFamilyRegular { get;}

        /// <summary>
        /// Font family for bold text.
        /// </summary>
        string FontFamilyBold { get;}

        /// <summary>
        /// Font family from the client's brand settings.
        /// </summary>
        string FontFamilyCustom { get;}

        //button vars
        double ButtonHeight { get;}

        /// <summary>
        /// Text size on buttons.
        /// </summary>
        double ButtonFontSize { get;}

        /// <summary>
        /// Font family used on buttons.
        /// </summary>
        string ButtonFontFamily { get;}

        /// <summary>
        /// Font attributes are kept as a string here, not as a FontAttributes value.
        /// </summary>
        string ButtonFontAttribute { get;}

        /// <summary>
        /// Text colour on buttons.
        /// </summary>
        Color ButtonFontColor { get;}

        /// <summary>
        /// Corner radius for rounded buttons.
        /// </summary>
        double RoundedButtonCornerRadius { get;}

        //default text
        Color DefaultBackgroundColor { get;}

        /// <summary>
        /// Background colour for alternate sections.
        /// </summary>
        Color AlternateBackgroundColor { get;}

        /// <summary>
        /// Main brand accent colour.
        /// </summary>
        Color PrimaryColor { get;}

        /// <summary>
        /// Darker primary shade.
        /// </summary>
        Color PrimaryColorDarker { get;}

        /// <summary>
        /// Second accent colour.
        /// </summary>
        Color SecondaryColor { get;}

        /// <summary>
        /// Darker secondary shade.
        /// </summary>
        Color SecondaryColorDarker { get;}

        /// <summary>
        /// Background behind the activity overlay.
        /// </summary>
        Color ActivityBackgroundColor { get;}

        /// <summary>
        /// Text colour on the activity overlay.
        /// </summary>
        Color ActivityFontColor { get;}

        /// <summary>
        /// Colour of the busy spinner.
        /// </summary>
        Color ActivityIndicatorColor { get;}

        /// <summary>
        /// Colour for warnings.
        /// </summary>
        Color AlertColor { get;}

        /// <summary>
        /// Colour of list separators.
        /// </summary>
        Color SeparatorColor { get;}

        /// <summary>
        /// Text colour for light backgrounds.
        /// </summary>
        Color DarkFontColor { get;}

        /// <summary>
        /// Text colour for dark backgrounds.
        /// </summary>
        Color LightFontColor { get;}

        /// <summary>
        /// Text colour for alternate backgrounds.
        /// </summary>
        Color AlternateFontColor { get;}

        /// <summary>
        /// Colour of cancel actions.
        /// </summary>
        Color CancelColor { get;}

        /// <summary>
        /// Darker cancel shade.
        /// </summary>
        Color CancelColorDarker { get;}

        /// <summary>
        /// Colour of disabled controls.
        /// </summary>
        Color DisabledColor { get;}
        
        /// <summary>
        /// Tint used for switches.
        /// </summary>
        Color SwitchColor { get;}

        //navigation bar vars
        string NavigationBarFontFamily { get;}

        /// <summary>
        /// Size of the navigation bar title.
        /// </summary>
        double NavigationBarFontSize { get;}

        /// <summary>
        /// Font attributes of the navigation bar title.
        /// </summary>
        string NavigationBarFontAttribute { get;}

        /// <summary>
        /// Text colour in the navigation bar.
        /// </summary>
        Color NavigationBarFontColor { get;}

        /// <summary>
        /// Default colour of the navigation bar.
        /// </summary>
        Color NavigationBarColor { get;}

		//custom modal header vars
		string ModalHeaderFontFamily { get; }

		/// <summary>
		/// Size of the modal header text.
		/// </summary>
		double ModalHeaderFontSize { get; }

		/// <summary>
		/// Font attributes of the modal header.
		/// </summary>
		string ModalHeaderFontAttribute { get; }

		/// <summary>
		/// Text colour of the modal header.
		/// </summary>
		Color ModalHeaderFontColor { get; }

		/// <summary>
		/// Background colour of the modal header.
		/// </summary>
		Color ModalHeaderColor { get; }

        /// <summary>
        /// Background colour of form fields.
        /// </summary>
        Color FormValueBackgroundColor { get; }

        /// <summary>
        /// Colour that marks a form field in error.
        /// </summary>
        Color FormValueErrorColor { get; }

        /// <summary>
        /// Text colour of form labels.
        /// </summary>
        Color FormTextColor { get; }

        /// <summary>
        /// Font family of form values.
        /// </summary>
        string FormValueFontFamily { get; }

        /// <summary>
        /// Font attributes of form values.
        /// </summary>
        string FormValueFontAttribute { get; }

        /// <summary>
        /// Text size of form values.
        /// </summary>
        double FormValueFontSize { get; }

        /// <summary>
        /// Height of a form field.
        /// </summary>
        double FormValueHeight { get; }

		/// <summary>
		/// Size used for small print.
		/// </summary>
		double SmallFontSize { get; }
    }
}
