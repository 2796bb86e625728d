using System;
using Xamarin.Forms;
using ElteVan.GUI.Helpers;

namespace ElteVan.Template.Feature.Menu
{
    /// <summary>
    /// Switch subclass whose color is one static value shared by every instance rather than set per
    /// switch.
    /// </summary>
    public class StyledSwitch : Switch
    {
        public static Color _switchColor;
        public StyledSwitch()
        {
        }
        /// <summary>
        /// The getter treats Color.Default as unset and replaces it with a fixed hex color. Setting
        /// it back to Color.Default makes the next read return that hex color again.
        /// </summary>
        public static Color SwitchColor
        {
            get { 
                if (_switchColor == Color.Default) {
                    _switchColor = Color.FromHex("#00FF00");
                }
                return _switchColor; 
            }
            set { _switchColor = value; }
        }
    }
    /// <summary>
    /// Exposes the menu's styling as static read-only values. Each getter reads
    /// TemplateStyleSerializer.SharedSerializer, so the first access of any of them loads the JSON
    /// resource. Color and font entries are stored as keys and resolved through AppStylesheet on
    /// every read, while sizes and heights are returned as stored.
    /// </summary>
    public static class TemplateFeatureMenuStylesheet
    {
        public static Color BackgroundColor {
            get { 
                return AppStylesheet.ColorFromKey(TemplateStyleSerializer.SharedSerializer.BackgroundColor); 
            }
        }
        public static double HeaderFontSize {
            get { return TemplateStyleSerializer.SharedSerializer.HeaderFontSize; }
        }
        public static double HeaderHeight {
            get { return TemplateStyleSerializer.SharedSerializer.HeaderHeight; }
        }
        public static Color HeaderFontColor {
            get { 
                return AppStylesheet.ColorFromKey(TemplateStyleSerializer.SharedSerializer.HeaderFontColor); 
            }
        }
        public static Color HeaderDividerColor {
            get { 
                return AppStylesheet.ColorFromKey(TemplateStyleSerializer.SharedSerializer.HeaderDividerColor);
            }
        }
        public static string HeaderFont {
            get { 
                return AppStylesheet.FontFromKey(TemplateStyleSerializer.SharedSerializer.HeaderFont); 
            }
        }
        /// <summary>
        /// Derived from the HeaderFont key, not from a separate setting, so it changes whenever
        /// that key changes.
        /// </summary>
        public static FontAttributes HeaderFontAttribute {
            get {
                return AppStylesheet.FontAttributeFromFontKey(TemplateStyleSerializer.SharedSerializer.HeaderFont);
            }
        }
        public static Color ActionFontColor {
            get {
                return AppStylesheet.ColorFromKey(TemplateStyleSerializer.SharedSerializer.ActionFontColor);
            }
        }
        public static double ActionFontSize {
            get { return TemplateStyleSerializer.SharedSerializer.ActionFontSize; }
        }
        public static string ActionFont {
            get { 
                return AppStylesheet.FontFromKey(TemplateStyleSerializer.SharedSerializer.ActionFont); 
            }
        }
        /// <summary>
        /// Derived from the ActionFont key, in the same way as HeaderFontAttribute.
        /// </summary>
        public static FontAttributes ActionFontAttribute {
            get {
                return AppStylesheet.FontAttributeFromFontKey(TemplateStyleSerializer.SharedSerializer.ActionFont);
            }
        }
        /// <summary>
        /// Enum ToString of the flags value: Bold gives "Bold", and Bold combined with Italic gives
        /// "Bold, Italic".
        /// </summary>
        public static String ActionFontAttributeString {
            get { 
                return ActionFontAttribute.ToString();
            }
        }

        public static Color SwitchColor {
            get { 
                return AppStylesheet.ColorFromKey(TemplateStyleSerializer.SharedSerializer.SwitchColor); 
            }
        }

        public static Color IconColor {
            get { 
                return AppStylesheet.ColorFromKey(TemplateStyleSerializer.SharedSerializer.IconColor); 
            }
        }
        public static double CellHeight {
            get { return TemplateStyleSerializer.SharedSerializer.CellHeight; }
        }
        /// <summary>
        /// Fixed margin that ignores the JSON. The four-value string parses as left 20, top 5,
        /// right 20, bottom 5, and a new Thickness is built on each read.
        /// </summary>
        public static Thickness CellMargin {
            get {
                var c = new Xamarin.Forms.ThicknessTypeConverter();
                return (Thickness) c.ConvertFromInvariantString("20, 5, 20, 5");
            }
        }
        /// <summary>
        /// Same fixed 20, 5, 20, 5 margin as CellMargin, parsed separately on each read.
        /// </summary>
        public static Thickness HeaderMargin {
            get {
                var c = new Xamarin.Forms.ThicknessTypeConverter();
                return (Thickness) c.ConvertFromInvariantString("20, 5, 20, 5");
            }
            
        }
    }
    /// <summary>
    /// Plain data object that the JSON resource is deserialized into. Its property names must match
    /// the JSON keys for values to bind.
    /// </summary>
    public class TemplateStyleSerializer {
        public static TemplateStyleSerializer _serializer;

        public TemplateStyleSerializer() {
        }
        /// <summary>
        /// Loads the resource once and caches it in _serializer. If ReadJsonAs returns null, the
        /// field stays null and the next access reads the file again.
        /// </summary>
        public static TemplateStyleSerializer SharedSerializer
        {
            get {
                if(_serializer == null)
                {
                    var reader = new ResourceReader("TemplateFeatureMenuStylesheet.json");
                    _serializer = reader.ReadJsonAs<TemplateStyleSerializer>();
                }
                return _serializer; 
            }
        }
        public double HeaderFontSize { get; set; }
        public double HeaderHeight { get; set; }
        /// <summary>
        /// Color and font strings are keys passed to AppStylesheet, not final values.
        /// </summary>
        public string BackgroundColor { get; set; }
        public string HeaderDividerColor { get; set; }
        public string HeaderFontColor { get; set; }
        public string ActionFontColor { get; set; }
        public double ActionFontSize { get; set; }
        public string ActionFont { get; set; }
        public string SwitchColor { get; set; }
        public string IconColor { get; set; }
        public string HeaderFont { get; set; }
        public double CellHeight { get; set; }
    }
}
