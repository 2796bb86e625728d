/*
 * Holds the template style values read from the TemplateModuleFullWidthStylesheet.json resource.
 * Colors and fonts are stored as keys and paddings as thickness strings, and the stylesheet
 * classes convert them.
 */
using ElteVan.GUI.Helpers;

namespace ElteVan.Template.Module.FullWidth
{
	public class TemplateStyleSerializer
    {
        /// <summary>
        /// Cache behind SharedSerializer. Because the field is public, assigning it changes what
        /// every later SharedSerializer call returns.
        /// </summary>
        public static TemplateStyleSerializer _serializer;

        public string StandardBackgroundColor { get; set; }

        public double CellHeight { get; set; }

        public double HorizSpacing { get; set; }

        public string FontColor { get; set; }

        public string CellFont { get; set; }

        public double CellFontSize { get; set; }

        public string SecondaryCellFont { get; set; }

        public double SecondaryCellFontSize { get; set; }

        public string BadgeFont { get; set; }

        public string BadgeColor { get; set; }

        public double BadgeFontSize { get; set; }

        public string ContentPadding { get; set;}

        public string BackgroundPadding { get; set; }

        public string TextAlignment { get; set; }

        /// <summary>
        /// Gets the shared stylesheet file.
        /// Use this to populate all of the template dependend stylings
        /// </summary>
        /// <value>The shared serializer.</value>
        public static TemplateStyleSerializer SharedSerializer
        {
            get
            {
                // The JSON is read only while the cache is null, and later calls reuse that
                // instance.
                if (_serializer == null)
                {
                    var resource = new ResourceReader("TemplateModuleFullWidthStylesheet.json");
                    _serializer = resource.ReadJsonAs<TemplateStyleSerializer>();
                }

                return _serializer;
            }
        }
	}
}
