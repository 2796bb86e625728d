/*
 * Keeps a profile as a list of fields, each pairing an attribute name with a value and a
 * validation definition. Fields can start empty, from definitions, or from name-value pairs.
 * MapDefinitions attaches definitions to existing fields by name and adds fields for unknown
 * names. Validate needs every field to carry a definition, so a profile built from values must be
 * mapped first. Export turns the fields back into a name-to-value dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace ElteVan.Domain.DTO.User.V2
{
    public class UserProfile
    {
        public UserProfile()
        {
            Fields = new List<ProfileField>();
        }

        public UserProfile(List<ProfileFieldDefinition> fieldDefinitions)
            : this()
        {
            foreach (var def in fieldDefinitions)
            {
                Fields.Add(new ProfileField() { AttributeName = def.AttributeName, Definition = def });
            }
        }

        public UserProfile(Dictionary<string, string> values) : this()
        {
            foreach (var def in values)
            {
                Fields.Add(new ProfileField() { AttributeName = def.Key, Value = def.Value });
            }
        }

        public UserProfile MapDefinitions(Dictionary<string, ProfileFieldDefinition> definitions)
        {
            // ToDictionary throws if two fields share an AttributeName or a name is null.
            var fieldLookup = Fields.ToDictionary(x => x.AttributeName, x => x);

            foreach (var def in definitions)
            {
                if (fieldLookup.ContainsKey(def.Key))
                {
                    fieldLookup[def.Key].Definition = def.Value;
                }
                else
                {
                    var field = new ProfileField
                    {
                        AttributeName = def.Key,
                        Definition = def.Value
                    };

                    fieldLookup.Add(def.Key, field);
                    Fields.Add(field);
                }
            }

            // Returns this same profile so construction and mapping can be chained.
            return this;
        }

        public Dictionary<string, List<string>> Validate()
        {
            var validations = new Dictionary<string, List<string>>();
            foreach (var field in this.Fields)
            {
                if (field.Definition == null)
                {
                    // One field without a definition aborts the whole validation instead of being
                    // skipped.
                    throw new NullReferenceException(string.Format("ProfileFieldDefinition for {0} cannot be null when running validations.", field.AttributeName));
                }

                var validation = field.Definition.IsValid(field.Value);
                if (!validation.IsValid)
                {
                    // Errors are grouped per attribute name. Passing fields add no key, so an
                    // empty result means every field passed.
                    if (!validations.ContainsKey(field.AttributeName))
                    {
                        validations.Add(field.AttributeName, new List<string>());
                    }

                    validations[field.AttributeName].AddRange(validation.Errors);
                }
            }

            return validations;
        }

        public string GetPostalCode()
        {
            foreach (var field in Fields)
            {
                // Exact, case-sensitive match; the first matching field wins, and the method
                // returns null when none matches.
                if (field.AttributeName == "PostalCode")
                {
                    return field.Value;
                }
            }

            return null;
        }

        /// <summary>
        /// List of ProfileField. This object contains both the field definition and value
        /// </summary>
        /// <value>The fields.</value>
        [JsonProperty(PropertyName = "fields")]
        public List<ProfileField> Fields { get; set; }

        public Dictionary<string, string> Export()
        {
            // Same duplicate-name rule as MapDefinitions: two fields with one name make
            // ToDictionary throw.
            return Fields.ToDictionary(x => x.AttributeName, x => x.Value);
        }
    }
}
