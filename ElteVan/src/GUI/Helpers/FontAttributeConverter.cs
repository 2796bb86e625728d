/*
 * Maps a value to Xamarin.Forms FontAttributes. Only the exact strings "Bold" and "Italic"
 * (case-sensitive) give an attribute; any other string or non-string value gives None.
 */
using System;
using Xamarin.Forms;

namespace ElteVan.GUI.Helpers
{
    public class FontAttributeConverter
    {
        public FontAttributeConverter()
        {
        }

        public static bool CanConvertFrom(Type type)
        {
            return type == typeof(string);
        }

        public static FontAttributes ConvertFrom(object stringValue)
        {
            // GetType on a null argument throws, so callers must pass a non-null value.
            if (CanConvertFrom(stringValue.GetType()))
            {
                if ((string)stringValue == "Bold")
                {
                    return FontAttributes.Bold;
                }
                else if ((string)stringValue == "Italic")
                {
                    return FontAttributes.Italic;
                }
            }
            return FontAttributes.None;
        }
    }
}
