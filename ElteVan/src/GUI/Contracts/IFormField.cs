using System.Collections.Generic;
using ElteVan.Domain.DTO.User.V2;
using ElteVan.GUI.Views;
using Xamarin.Forms;

namespace ElteVan.GUI.Contracts {
    
    /// <summary>
    /// One field of the profile form, which can be set, read, checked and styled to show its error
    /// state.
    /// </summary>
    public interface IFormField {

        /// <summary>
        /// Puts a value into the field.
        /// </summary>
        void SetValue(string value);

        /// <summary>
        /// Reads the field's current text.
        /// </summary>
        string GetValue();

        /// <summary>
        /// Formats the form field to easily denote a validation error.
        /// </summary>
        void FormatView(Color backgroundColor, Color backgroundErrorColor, Color textColor, string fontFamily, string fontAttributes, double fontSize);

        /// <summary>
        /// Formats the view for a certain validity state.
        /// </summary>
        /// <param name="valid">If set to <c>true</c> valid.</param>
        void FormatForValidity(bool valid);

		/// <summary>
		/// Flags indication if this field should automatically revalidate itself when its binding context changes.
		/// </summary>
		bool ShouldValidateOnBindingContextChange { get; set; } 
        
        /// <summary>
        /// Checks the current value against the field's rules; ValidationErrors holds the messages
        /// to show when this is false.
        /// </summary>
        bool IsValid();

        /// <summary>
        /// Determines if the value presented represents a change from the original value being presented in the field.
        /// </summary>
        bool ValueChanged();

        /// <summary>
        /// Obtains the button that serves as the badge and call-to-action in the event the field is to be displayed in its error state.
        /// </summary>
        /// <value>The error button.</value>
        BadgedStateButton ErrorButton { get; }

        /// <summary>
        /// Profile field that this instance represents value wise.
        /// </summary>
        ProfileField ProfileField {get;set;}

        /// <summary>
        /// Set of error messages to display when this form field becomes
        /// displayed in its error state.
        /// </summary>
        /// <returns>The error strings.</returns>
        List<string> ValidationErrors{ get; set; }

        /// <summary>
        /// Moves input focus into the field.
        /// </summary>
        void FocusField();

        /// <summary>
        /// Takes input focus away from the field.
        /// </summary>
        void UnfocusField();
    }

}
