/*
 * Turns raw template style values into Xamarin.Forms colors, fonts, thicknesses and alignment.
 * Instance properties read through the serializer captured in the constructor, while the static
 * padding and alignment properties read TemplateStyleSerializer.SharedSerializer directly. Color
 * and font strings are keys that AppStylesheet resolves. No getter caches its value, so each
 * access converts again.
 */
using System;
using Xamarin.Forms;

namespace ElteVan.Template.Module.FullWidth
{
	public class TemplateModuleFullWidthStylesheet
	{
        /// <summary>
        /// Protected so that subclasses can change where instance values come from; the static
        /// members below do not read it.
        /// </summary>
        protected TemplateStyleSerializer _serializer;

        public TemplateModuleFullWidthStylesheet()
        {
            this._serializer = TemplateStyleSerializer.SharedSerializer;
        }

        public TemplateStyleSerializer Serializer
        {
            get
            {
                return this._serializer;
            }
        }

        public Color StandardBackgroundColor
        {
            get
            {
                return AppStylesheet.ColorFromKey(Serializer.StandardBackgroundColor);
            }
        }

        public Color DepressedBackgroundColor
        {
            get
            {
                Color baseColor = this.StandardBackgroundColor;
                // Keeps the RGB of the standard color but forces full opacity. For example, a key
                // that resolves to 50% alpha gives a pressed color with the same hue at alpha 1.0.
                return Color.FromRgba(baseColor.R, baseColor.G, baseColor.B, 1.0);
            }
        }

        public double CellHeight
        {
            get
            {
                return Serializer.CellHeight;
            }
        }

        public double HorizSpacing
        {
            get
            {
                return Serializer.HorizSpacing;
            }
        }

        public Thickness CellMargin
        {
            get
            {
                // A fixed value rather than one from JSON: 20 left and right, 10 top and bottom.
                TypeConverter thicknessConverter = new ThicknessTypeConverter();
                return (Thickness)thicknessConverter.ConvertFromInvariantString("20, 10, 20, 10");
            }
        }

        public Color FontColor
        {
            get
            {
                return AppStylesheet.ColorFromKey(Serializer.FontColor);
            }
        }

        public Color DepressedFontColor
        {
            get
            {
                // Scales the alpha by 0.8, so an opaque font color becomes 0.8 alpha when pressed.
                return this.FontColor.MultiplyAlpha(0.8);
            }
        }

        public string CellFont
        {
            get
            {
                return AppStylesheet.FontFromKey(Serializer.CellFont);
            }
        }

        public FontAttributes CellFontAtribute
        {
            get
            {
                // Uses the same key as CellFont, so the font family and its attributes stay in
                // step.
                return AppStylesheet.FontAttributeFromFontKey(Serializer.CellFont);
            }
        }

        public double CellFontSize
        {
            get
            {
                return Serializer.CellFontSize;
            }
        }

        public string SecondaryCellFont
        {
            get
            {
                return AppStylesheet.FontFromKey(Serializer.SecondaryCellFont);
            }
        }

        public FontAttributes SecondaryCellFontAttribute
        {
            get
            {
                return AppStylesheet.FontAttributeFromFontKey(Serializer.SecondaryCellFont);
            }
        }

        public double SecondaryCellFontSize
        {
            get
            {
                return Serializer.SecondaryCellFontSize;
            }
        }

        public string BadgeFont
        {
            get
            {
                return AppStylesheet.FontFromKey(Serializer.BadgeFont);
            }
        }

        public FontAttributes BadgeFontAttribute
        {
            get
            {
                return AppStylesheet.FontAttributeFromFontKey(Serializer.BadgeFont);
            }
        }

        public Color BadgeColor
        {
            get
            {
                return AppStylesheet.ColorFromKey(Serializer.BadgeColor);
            }
        }

        public double BadgeFontSize
        {
            get
            {
                return Serializer.BadgeFontSize;
            }
        }

        public static Thickness ContentPadding
        {
            get
            {
                TypeConverter converter = new ThicknessTypeConverter();
                // The JSON string is parsed on every read. For example, "10, 5" gives 10 left and
                // right and 5 top and bottom.
                return (Thickness)converter.ConvertFromInvariantString(TemplateStyleSerializer.SharedSerializer.ContentPadding);
            }
        }

        public static Thickness BackgroundPadding
        {
            get
            {
                TypeConverter converter = new ThicknessTypeConverter();
                return (Thickness)converter.ConvertFromInvariantString(TemplateStyleSerializer.SharedSerializer.BackgroundPadding);
            }
        }

        public static TextAlignment TextAlign
        {
            get
            {
                // The value is parsed case-insensitively, so "center" yields TextAlignment.Center;
                // a null or empty value falls back to End.
                if (!string.IsNullOrEmpty(TemplateStyleSerializer.SharedSerializer.TextAlignment))
                {
                    return (TextAlignment)Enum.Parse(typeof(TextAlignment), TemplateStyleSerializer.SharedSerializer.TextAlignment, true);
                }
                else
                {
                    return TextAlignment.End;
                }
            }
        }
	}
}
