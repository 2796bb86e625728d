/*
 * Turns JSON into the matching ProfileFieldDefinition subclass by its numeric FieldType and writes
 * definitions back as plain objects. StandardConverter marks the subclasses so that, when this
 * converter calls ToObject for a subclass, Json.NET falls back to default handling instead of
 * re-entering this converter through the inherited attribute.
 */
namespace ElteVan.Domain.DTO.User.V2
{
    using System;
    using GUI.Services.Contracts;
    using Autofac;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    public class ProfileFieldDefinitionConverter : JsonConverter
    {
        public ProfileFieldDefinitionConverter()
        {
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // JObject.FromObject uses a default serializer, not the one passed in, so that
            // serializer's settings are not applied when writing.
            var obj = JObject.FromObject(value);
            obj.WriteTo(writer);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            try
            {
                // Load JObject from stream
                var jObject = JObject.Load(reader);
                if(jObject != null)
                {
                    // 0, 1 and 2 pick Text, Date and Option. Any other number returns null, and a
                    // missing FieldType throws, is logged below and also yields null.
                    if(jObject["FieldType"].Value<int>() == 0)
                    {
                        return jObject.ToObject<TextProfileField>(serializer);
                    }
                    if(jObject["FieldType"].Value<int>() == 1)
                    {
                        return jObject.ToObject<DateProfileField>(serializer);
                    }
                    if(jObject["FieldType"].Value<int>() == 2)
                    {
                        return jObject.ToObject<OptionProfileField>(serializer);
                    }
                }
            }
            catch(Exception ex)
            {
                App.LoggerService.WriteMessage($"Exception: {ex.Message}");
            }
            return null;
        }

        public override bool CanConvert(Type objectType)
        {
            var typeMethods = App.Container.Resolve<ITypeMethods>();
            return typeMethods.IsAssignableFrom<ProfileFieldDefinition>(objectType);
        }
    }

    public class StandardConverter : JsonConverter
    {
        public StandardConverter()
        {
        }

        /// <summary>
        /// With both flags false, Json.NET uses its default reading and writing for types carrying
        /// this attribute, so the throwing methods below are not reached through the serializer.
        /// </summary>
        public override bool CanRead
        {
            get
            {
                return false;
            }
        }

        public override bool CanWrite
        {
            get
            {
                return false;
            }
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }

        public override bool CanConvert(Type objectType)
        {
            var typeMethods = App.Container.Resolve<ITypeMethods>();
            return typeMethods.IsAssignableFrom<ProfileFieldDefinition>(objectType);
        }
    }
}
