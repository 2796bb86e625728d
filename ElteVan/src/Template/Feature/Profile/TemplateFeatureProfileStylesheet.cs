/*
 * Exposes the profile screen's styling, read from the embedded
 * TemplateFeatureProfileStylesheet.json resource. TemplateStyleSerializer.SharedSerializer loads
 * the raw values once and caches them as strings, numbers and a flag. The static stylesheet
 * properties turn the string keys into colours, font names and font attributes through
 * AppStylesheet on every read. Callers use only the static stylesheet, so the JSON is first read
 * when one of its properties is accessed.
 */
using Xamarin.Forms;
using ElteVan.GUI.Helpers;
using Newtonsoft.Json;

namespace ElteVan.Template.Feature.Profile
{
    public static class TemplateFeatureProfileStylesheet
    {
        /// <summary>
        /// Every getter goes back through SharedSerializer and AppStylesheet on each call, so
        /// nothing is cached at this level except the serializer itself.
        /// </summary>
        public static Color BackgroundColor { get { return AppStylesheet.ColorFromKey(TemplateStyleSerializer.SharedSerializer.BackgroundColor); } }
        public static Color ButtonColor { get { return AppStylesheet.ColorFromKey(TemplateStyleSerializer.SharedSerializer.ButtonColor); } }
        public static Color SelectedButtonTextColor { get { return AppStylesheet.ColorFromKey(TemplateStyleSerializer.SharedSerializer.SelectedButtonTextColor); } }
        public static Color UnselectedButtonTextColor { get { return AppStylesheet.ColorFromKey(TemplateStyleSerializer.SharedSerializer.UnselectedButtonTextColor); } }
        public static Color FormValueBackgroundColor { get { return AppStylesheet.ColorFromKey(TemplateStyleSerializer.SharedSerializer.FormValueBackgroundColor); } }
        public static Color FormValueErrorColor { get { return AppStylesheet.ColorFromKey(TemplateStyleSerializer.SharedSerializer.FormValueErrorColor); } }
        public static Color FormValueFontColor { get { return AppStylesheet.ColorFromKey(TemplateStyleSerializer.SharedSerializer.FormValueFontColor); } }
        /// <summary>
        /// FormValueFont and FormValueFontAttribute resolve the same key twice, once to a font name
        /// and once to its attributes, so one JSON entry controls both.
        /// </summary>
        public static string FormValueFont { get { return AppStylesheet.FontFromKey(TemplateStyleSerializer.SharedSerializer.FormValueFont); } }
        public static FontAttributes FormValueFontAttribute { get { return AppStylesheet.FontAttributeFromFontKey(TemplateStyleSerializer.SharedSerializer.FormValueFont); } }
        public static double FormValueFontSize { get { return TemplateStyleSerializer.SharedSerializer.FormValueFontSize; } }
        public static double FormValueHeight { get { return TemplateStyleSerializer.SharedSerializer.FormValueHeight; } }
        public static bool UseUpperCase { get { return TemplateStyleSerializer.SharedSerializer.UseUpperCase; } }
        public static Color TermsOfUseFontColor { get { return AppStylesheet.ColorFromKey(TemplateStyleSerializer.SharedSerializer.TermsOfUseFontColor); } }
        public static string TermsOfUseFont { get { return AppStylesheet.FontFromKey(TemplateStyleSerializer.SharedSerializer.TermsOfUseFont); } }
        public static FontAttributes TermsOfUseFontAttribute { get { return AppStylesheet.FontAttributeFromFontKey(TemplateStyleSerializer.SharedSerializer.TermsOfUseFont); } }
        /// <summary>
        /// Unlike its neighbours, this size is not read from the JSON; it follows
        /// AppStylesheet.SmallFontSize.
        /// </summary>
        public static double TermsOfUseFontSize { get { return AppStylesheet.SmallFontSize; } }
    }

    public class TemplateStyleSerializer
    {
        /// <summary>
        /// The field is public and static, so any code can replace the cached instance, and every
        /// later stylesheet read will use the replacement.
        /// </summary>
        public static TemplateStyleSerializer _serializer;
        public TemplateStyleSerializer()
        {
        }

        public static TemplateStyleSerializer SharedSerializer
        {
            get
            {
                // While the field is null, each access reads and deserializes the resource again;
                // once it is set, the same instance is returned.
                if (_serializer == null)
                {
                    // Stylesheet customization
                    ResourceReader reader = new ResourceReader("TemplateFeatureProfileStylesheet.json");

                    _serializer = reader.ReadJsonAs<TemplateStyleSerializer>();
                }
                return _serializer;
            }
        }

        /// <summary>
        /// These properties are filled from the JSON resource; the string entries are keys that
        /// AppStylesheet resolves, not final colours or fonts.
        /// </summary>
        public bool UseUpperCase { get; set; }
        public string BackgroundColor { get; set; }
        public string ButtonColor { get; set; }
        public string FormValueBackgroundColor { get; set; }
        public string FormValueErrorColor { get; set; }
        public string FormValueFontColor { get; set; }
        public string FormValueFont { get; set; }
        public double FormValueFontSize { get; set; }
        public double FormValueHeight { get; set; }
        public string TermsOfUseFont { get; set; }

        public string SelectedButtonTextColor { get; set; }
        public string UnselectedButtonTextColor { get; set; }

        public string TermsOfUseFontColor { get; set; }
    }
}
