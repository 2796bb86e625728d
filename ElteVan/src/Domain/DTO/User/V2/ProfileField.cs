/*
 * Describes profile fields and validates their string values. The converter on the abstract base
 * turns JSON for a definition into a TextProfileField, DateProfileField or OptionProfileField.
 * Each IsValid starts from CheckIsRequired, returns early for optional empty input, and runs its
 * own format checks only while the result is still valid, so a result never carries more than one
 * error. Exceptions are logged and turned into a failure with UnknownErrorMessage.
 * PeriodExtensions supplies the comparisons used for relative date limits.
 */
namespace ElteVan.Domain.DTO.User.V2
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Text.RegularExpressions;
    using GUI.Services.Contracts;
    using Autofac;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using NodaTime;
    /// <summary>
    /// Pairs a stored string value with its attribute name and the ProfileFieldDefinition whose
    /// IsValid can check that value.
    /// </summary>
    public class ProfileField
    {
        public ProfileField()
        {
        }

        public string AttributeName
        {
            get;
            set;
        }

        public ProfileFieldDefinition Definition
        {
            get;
            set;
        }

        public string Value
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Deserializing this abstract type goes through ProfileFieldDefinitionConverter, which builds
    /// the concrete subclass from the numeric FieldType in the JSON.
    /// </summary>
    [JsonConverter(typeof(ProfileFieldDefinitionConverter))]
    public abstract class ProfileFieldDefinition
    {
        protected ProfileFieldDefinition()
        {

        }

        public string AttributeName
        {
            get;
            set;
        }

        public string Display
        {
            get;
            set;
        }

        public bool IsRequired
        {
            get;
            set;
        }

        public string IsRequiredErrorMessage
        {
            get;
            set;
        }

        public abstract ProfileFieldType FieldType
        {
            get;
        }

        public abstract ProfileFieldValidation IsValid(string value);

        protected string UnknownErrorMessage = "Unknown validation error";

        /// <summary>
        /// Only emptiness is tested here. Optional empty input passes. Required empty input fails
        /// with IsRequiredErrorMessage, or with "{Display} is required." when that message is null
        /// (Display "Phone" gives "Phone is required."). Any non-empty value passes regardless of
        /// content.
        /// </summary>
        protected virtual ProfileFieldValidation CheckIsRequired(string value)
        {
            // We can't be invalid here if the field is not required, and empty.
            if(!IsRequired && string.IsNullOrEmpty(value))
            {
                return new ProfileFieldValidation();
            }
            if(IsRequired && string.IsNullOrEmpty(value))
            {
                return new ProfileFieldValidation(IsRequiredErrorMessage ?? $"{Display} is required.");
            }
            return new ProfileFieldValidation();
        }
    }

    [JsonConverter(typeof(StandardConverter))]
    public class TextProfileField : ProfileFieldDefinition
    {
        public TextProfileField()
        {
        }

        public string Regex
        {
            get;
            set;
        }

        public string RegexErrorMessage
        {
            get;
            set;
        }

        public override ProfileFieldValidation IsValid(string value)
        {
            try
            {
                var validation = CheckIsRequired(value);
                // Optional empty input returns here, and required empty input already failed
                // above, so the regex never runs on null or empty text.
                if(!IsRequired && string.IsNullOrEmpty(value))
                {
                    return validation;
                }
                if(validation.IsValid && !string.IsNullOrEmpty(Regex))
                {
                    // A new Regex is built on each call. IsMatch accepts a match anywhere in the
                    // value unless the pattern is anchored, so "[0-9]" accepts "ab1". A malformed
                    // pattern throws and ends in the catch below.
                    if(!new Regex(Regex).IsMatch(value))
                    {
                        validation.IsValid = false;
                        validation.Errors.Add(RegexErrorMessage);
                    }
                }
                return validation;
            }
            catch(Exception ex)
            {
                // The exception is logged and turned into a failed result instead of propagating
                // to the caller.
                App.LoggerService.WriteMessage($"Exception validating profile field: {ex.Message}");
                return new ProfileFieldValidation(UnknownErrorMessage);
            }
        }

        public override ProfileFieldType FieldType
        {
            get
            {
                return ProfileFieldType.Text;
            }
        }
    }

    [JsonConverter(typeof(StandardConverter))]
    public class DateProfileField : ProfileFieldDefinition
    {
        public DateProfileField()
        {
        }

        public override ProfileFieldType FieldType
        {
            get
            {
                return ProfileFieldType.Date;
            }
        }

        /// <summary>
        /// Absolute bounds, compared with the parsed DateTime including time of day; a date-only
        /// string parses to midnight.
        /// </summary>
        public DateTime? MinimumValue
        {
            get;
            set;
        }

        public DateTime? MaximumValue
        {
            get;
            set;
        }

        public string MinimumErrorMessage
        {
            get;
            set;
        }

        public string MaximumErrorMessage
        {
            get;
            set;
        }

        public string InvalidDateErrorMessage
        {
            get;
            set;
        }

        /// <summary>
        /// Relative bounds, compared with the period from the entered date to today, so they limit
        /// how long ago the date lies rather than the date itself.
        /// </summary>
        public Period RelativeMinimum
        {
            get;
            set;
        }

        public Period RelativeMaximum
        {
            get;
            set;
        }

        public override ProfileFieldValidation IsValid(string value)
        {
            try
            {
                var validation = CheckIsRequired(value);
                if(!IsRequired && string.IsNullOrEmpty(value))
                {
                    // We can't be invalid here if the field is not required, and empty.
                    return validation;
                }

                // Parse the date for year, month, day
                DateTime dt;
                // The date is parsed with the invariant culture, as DateEntryView writes it.
                var isParsed = DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out dt);
                // Unparsable text ends validation with InvalidDateErrorMessage. If the required
                // check already failed, dt keeps its default value and every later check is
                // skipped because IsValid is false.
                if(validation.IsValid && !isParsed)
                {
                    validation.IsValid = false;
                    validation.Errors.Add(InvalidDateErrorMessage);
                    return validation;
                }
                var now = DateTime.Now;
                var localNow = new LocalDate(now.Year, DateTime.Now.Month, DateTime.Now.Day);
                var localDate = new LocalDate(dt.Year, dt.Month, dt.Day);
                // Years, months and days from the entered date to today. A date 17 years and 2
                // months ago gives 17 years 2 months, and a future date gives negative parts.
                var p = Period.Between(localDate, localNow);
                // Check the Absolute minimum against the parsed date.
                if(validation.IsValid && ((MinimumValue.HasValue && dt < MinimumValue) || (RelativeMinimum != null && p.IsLessThan(RelativeMinimum))))
                {
                    // Fails when the date is earlier than MinimumValue or the elapsed period is
                    // below RelativeMinimum. With RelativeMinimum of 18 years, the 17 years 2
                    // months above lands here.
                    validation.IsValid = false;
                    validation.Errors.Add(MinimumErrorMessage);
                }

                // Checked only if the minimum passed, so a value breaking both limits reports just
                // the minimum error. With RelativeMaximum of 100 years, a date 101 years ago fails
                // here.
                if(validation.IsValid && ((MaximumValue.HasValue && dt > MaximumValue) || (RelativeMaximum != null && p.IsGreaterThan(RelativeMaximum))))
                {
                    validation.IsValid = false;
                    validation.Errors.Add(MaximumErrorMessage);
                }
                return validation;
            }
            catch(Exception ex)
            {
                App.LoggerService.WriteMessage($"Exception validating profile field: {ex.Message}");
                return new ProfileFieldValidation(UnknownErrorMessage);
            }
        }
    }

    [JsonConverter(typeof(StandardConverter))]
    public class OptionProfileField : ProfileFieldDefinition
    {
        public OptionProfileField()
        {
            // Starts empty so Keys.Contains works without options from JSON; with no pairs, every
            // non-empty value is rejected.
            Pairs = new Dictionary<String, string>();
        }

        public Dictionary<String, string> Pairs
        {
            get;
            set;
        }

        public OptionDisplayType DisplayType
        {
            get;
            set;
        }

        public string InvalidValueErrorMessage
        {
            get;
            set;
        }

        public override ProfileFieldValidation IsValid(string value)
        {
            try
            {
                var validation = CheckIsRequired(value);
                if(!IsRequired && string.IsNullOrEmpty(value))
                {
                    // We can't be invalid here if the field is not required, and empty.
                    return validation;
                }
                // The value must equal a key, not a display text, under the dictionary's comparer
                // (ordinal and case-sensitive by default). With pairs {"a": "Alpha"}, "a" passes,
                // while "Alpha" and "A" fail.
                if(validation.IsValid && !Pairs.Keys.Contains(value))
                {
                    validation.IsValid = false;
                    validation.Errors.Add(InvalidValueErrorMessage);
                }
                return validation;
            }
            catch(Exception ex)
            {
                App.LoggerService.WriteMessage($"Exception validating profile field: {ex.Message}");
                return new ProfileFieldValidation(UnknownErrorMessage);
            }
        }

        public override ProfileFieldType FieldType
        {
            get
            {
                return ProfileFieldType.Option;
            }
        }
    }

    public static class PeriodExtensions
    {
        /// <summary>
        /// Compares years, then months, then days, without normalizing, so 0 years 14 months counts
        /// as less than 1 year 0 months; other units are ignored.
        /// </summary>
        public static bool IsLessThan(this Period p, Period p2)
        {
            return p.Years < p2.Years || (p.Years == p2.Years && p.Months < p2.Months) ||
                (p.Years == p2.Years && p.Months == p2.Months && p.Days < p2.Days);
        }

        public static bool IsGreaterThan(this Period p, Period p2)
        {
            return p.Years > p2.Years || (p.Years == p2.Years && p.Months > p2.Months) ||
                (p.Years == p2.Years && p.Months == p2.Months && p.Days > p2.Days);
        }
    }
}
