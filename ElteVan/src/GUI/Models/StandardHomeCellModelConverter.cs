/*
 * Placed on concrete tile classes to replace the HomeCellModelConverter attribute inherited from
 * the base class. Because CanRead and CanWrite are false, Json.NET reads and writes those classes
 * with its default logic. This lets HomeCellModelConverter call ToObject on them without recursing
 * into itself.
 */
using System;
using Newtonsoft.Json;
using Autofac;
using ElteVan.GUI.Services.Contracts;

namespace ElteVan.GUI.Models
{
    public class StandardHomeCellModelConverter : JsonConverter
    {
        public StandardHomeCellModelConverter()
        {
        }
            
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
            
        /// <summary>
        /// Not called by Json.NET while CanWrite is false.
        /// </summary>
        public override void WriteJson(JsonWriter writer, object value,
                                       JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }
            
        /// <summary>
        /// Not called by Json.NET while CanRead is false.
        /// </summary>
        public override Object ReadJson(JsonReader reader, Type objectType,
                                        Object existingValue, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }
            
        public override bool CanConvert(Type objectType)
        {
            // Resolves ITypeMethods from the app container, which must already be built.
            var typeMethods = App.Container.Resolve<ITypeMethods>();
            return typeMethods.IsAssignableFrom<HomeCellModel>(objectType);
        }
    }
}
