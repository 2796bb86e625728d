using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace ElteVan.Domain.DTO.User.V2
{
	/// <summary>
	/// Account data plus field-level validation results gathered by RunValidations.
	/// </summary>
	public class UserAccount
	{
        public UserAccount()
        {
            ValidationErrors = new Dictionary<string, List<string>>();
        }

        /// <summary>
        /// The account ID from the SessionM system
        /// </summary>
        public string ID { get; set; }

        /// <summary>
        /// The primary email address to be used as the user name
        /// </summary>
        public string Email { get; set; }

        /// <summary>
        /// The account password
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// Used to validate the password
        /// </summary>
        public string ConfirmPassword { get; set; }

        /// <summary>
        /// The full URI to the image.
        /// </summary>
        /// <value>The image URI.</value>
        public Uri ImageURI { get; set; }

        /// <summary>
        /// The DateTime the user last logged in
        /// </summary>
        /// <value>The last login.</value>
        public DateTime? LastLogin { get; set; }

        /// <summary>
        /// The DateTime the user created their account
        /// </summary>
        public DateTime? UserSince { get; set; }

        /// <summary>
        /// This account only has a claim credential. Only used when adding a user as a claim user.
        /// </summary>
        public bool IsAuthClaimOnly { get; set; }

        /// <summary>
        /// True of the user has validated their email address
        /// </summary>
        public bool IsEmailVerified { get; set; }

        /// <summary>
        /// Is this a developer account
        /// </summary>
        public bool IsDeveloperUser { get; set; }

        /// <summary>
        /// If present show validation error. Only used when adding a user as a claim user.
        /// </summary>
        public string PasswordComplexityMessage { get; set; }

        /// <summary>
        /// Collection of claims associated with the user
        /// </summary>
        /// <value>The claims.</value>
        public Dictionary<ClaimType, Claim> Claims { get; set; }

        /// <summary>
        /// Wrapper for all profile data
        /// </summary>
        /// <value>The profile.</value>
        public UserProfile Profile { get; set; }

        /// <summary>
        /// The raw JSON response data. Useful for debugging
        /// </summary>
        /// <value>The raw user data.</value>
        public string RawUserData { get; set; }

        /// <summary>
        /// If there are any validation errors, this is false
        /// </summary>
        /// <value><c>true</c> if this instance is valid; otherwise, <c>false</c>.</value>
        public bool IsValid { get; set; }

        /// <summary>
        /// Dictionary of validation errors with the key the field name
        /// and list of string for each validation violation
        /// </summary>
        /// <value>The validation errors.</value>
        public Dictionary<string, List<string>> ValidationErrors { get; set; }

        /// <summary>
        /// Message appended under the "Email" key when Email is null or empty.
        /// </summary>
        public static string EmailRequired = "Email is required";

        #region Compound Model Properties

        /// <summary>
        /// A healper function to just check for firstname and last name and return a formatted string
        /// </summary>
        /// <param name="shorten">If set to <c>true</c> return just the first letter of the last name followed by "."</param>
        /// <returns>String value of the constructed name</returns>
        public string GetUserName(bool shorten = false)
        {
            string userFirstName = null;
            string userLastName = null;
            string email = Email;

            // If a field name appears more than once, the last match wins.
            foreach (var field in Profile.Fields)
            {
                if (string.Equals(field.AttributeName, "firstname", StringComparison.CurrentCultureIgnoreCase))
                {
                    userFirstName = field.Value;
                }
                else if (string.Equals(field.AttributeName, "lastname", StringComparison.CurrentCultureIgnoreCase))
                {
                    userLastName = field.Value;
                }
            }

            //Nothing is found, return e-mail
            if (string.IsNullOrEmpty(userFirstName) && string.IsNullOrEmpty(userLastName) && !string.IsNullOrEmpty(email))
            {
                return (!shorten) ? email : email.Split('@')[0];
            }
            else
            {
                // If both names and the email are empty, this returns the first name as it stands,
                // which may be null.
                if (string.IsNullOrEmpty(userLastName))
                {
                    return userFirstName;
                }
                else
                {
                    if (string.IsNullOrEmpty(userFirstName))
                    {
                        return userLastName;
                    }
                    else
                    {
                        // With shorten, "Ann" and "Lee" give "Ann L."; without it, "Ann Lee".
                        if (userLastName.Length > 0 && !shorten)
                        {
                            userLastName = userLastName;
                        }
                        else if (userLastName.Length > 0)
                        {
                            userLastName = userLastName.Substring(0, 1) + ".";
                        }
                        return userFirstName + " " + userLastName;
                    }
                }
            }

        }

        #endregion

        #region Validation
        /// <summary>
        /// Static so the pattern is built once and shared by every instance.
        /// </summary>
        protected static Regex EmailRegex = new Regex(@"^(?(\"")(\"".+?(?<!\\)\""@)|(([0-9a-z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-z])@))(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-z][-\w]*[0-9a-z]*\.)+[a-z0-9][\-a-z0-9]{0,22}[a-z0-9]))$");
        protected static Regex ContainsUpperCaseRegex = new Regex(@"[A-Z]+");
        protected static Regex ContainsNumberRegex = new Regex(@"[0-9]+");
        /// <summary>
        /// Minimum length a password must reach.
        /// </summary>
        protected static int MinimumPasswordLength = 6;
        public static string PasswordMismatch = "Passwords must match";

        /// <summary>
        /// Looks only for the "Email" and "Password" keys. A "ConfirmPassword" mismatch does not
        /// count here.
        /// </summary>
        public bool ContainsEmailPasswordValidationErrors()
        {
            if (ValidationErrors != null)
            {
                if (ValidationErrors.ContainsKey("Email"))
                {
                    return true;
                }

                if (ValidationErrors.ContainsKey("Password"))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Clears earlier errors, then recomputes IsValid. ValidationErrors and Profile must not be
        /// null; Profile.Validate throws if any field has no definition.
        /// </summary>
        public bool RunValidations(bool includeProfileFields = true)
        {
            if (ValidationErrors != null)
            {
                ValidationErrors.Clear();
            }

            bool isAuthOnly = IsAuthClaimOnly;

            IsValid = true;

            if (String.IsNullOrEmpty(Email))
            {
                IsValid = false;
                ValidationErrors.SafeAppend("Email", EmailRequired);
            }
            else if (!EmailRegex.IsMatch(Email.ToLowerInvariant()))
            {
                IsValid = false;
                ValidationErrors.SafeAppend("Email", "Email is not valid");
            }

            if (!isAuthOnly && !String.IsNullOrEmpty(Password) && Password.Length < MinimumPasswordLength)
            {
                IsValid = false;
                ValidationErrors.SafeAppend("Password", $"Password must be at least {MinimumPasswordLength} characters");
            }

            //Make sure passwords match
            if (!isAuthOnly && !String.IsNullOrEmpty(Password) && Password != ConfirmPassword)
            {
                IsValid = false;
                ValidationErrors.SafeAppend("ConfirmPassword", PasswordMismatch);
            }

            Dictionary<string, List<string>> profileValidation = Profile.Validate();
            foreach (var validation in profileValidation)
            {
                // With includeProfileFields false, profile errors are still recorded under
                // "Profile.<name>" but do not make the account invalid.
                if (includeProfileFields)
                {
                    IsValid = false;
                }
                ValidationErrors.SafeAppend($"Profile.{validation.Key}", validation.Value);
            }

            return IsValid;
        }
        #endregion
	}
}
