/*
 * Shows an alert explaining why a form field is invalid, and does nothing when the field reports
 * itself valid. Explicit validation errors take precedence over the errors the field definition
 * reports.
 */
using System;
using ElteVan.Domain.DTO.User.V2;
using ElteVan.GUI.Contracts;
using ElteVan.Mobile.Localization;
using Xamarin.Forms;

namespace ElteVan.GUI.Profile.FormViews
{
    public static class FormFieldHelper
    {
        public static void PresentErrorsForFormField(IFormField field)
        {
            // Uses the localized fix-error title and incomplete-profile body.
            PresentErrorsForFormField(field, AppResources.FixError, AppResources.IncompleteProfileBody);
        }

        public static void PresentErrorsForFormField(IFormField field, string title, string body)
        {
            if (!field.IsValid())
            {
                string errorString = null;
                // Explicit errors become a bulleted list: "A" and "B" yield "- A", a newline, then
                // "- B", with no trailing newline.
                if (field.ValidationErrors != null && field.ValidationErrors.Count > 0)
                {
                    errorString = string.Empty;
                    var i = 0;
                    foreach (var error in field.ValidationErrors)
                    {
                        errorString = errorString + "- " + error;
                        if (++i != field.ValidationErrors.Count)
                            errorString += "\n";
                    }
                }
                else
                {
                    // For the two views here this branch runs only when ValidationErrors is null
                    // and the definition check failed, so ProfileField is set; definition errors
                    // are joined with no separator.
                    var validity = field.ProfileField.Definition.IsValid(field.ProfileField.Value);
                    if (validity.Errors.Count > 0) errorString = string.Empty;
                    foreach (var error in validity.Errors)
                    {
                        errorString += error;
                    }
                }
                // Stays null when no error text was found, so no alert appears.
                if (errorString != null)
                {
                    App.AlertPresenter.DisplayAlert(title, body + "\n\n" + errorString, AppResources.Ok, null);
                }
            }
        }
    }
}
