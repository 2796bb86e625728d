/*
 * Supplies the web page's background colour and control bar colour from
 * TemplateFeatureWebPageStylesheet.json. It uses a serializer class that is separate from the
 * profile one with the same name.
 */
using Xamarin.Forms;
using ElteVan.GUI.Helpers;
using Newtonsoft.Json;

namespace ElteVan.Template.Feature.WebPage
{
    public class TemplateFeatureWebPageStylesheet
    {
        public TemplateFeatureWebPageStylesheet()
        {
        }

        public Color BackgroundColor
        {
            // Each read resolves the key again through GetSerializer and AppStylesheet.
            get { return AppStylesheet.ColorFromKey(GetSerializer().BackgroundColor); }
        }

        public Color ContentBarColor
        {
            get { return AppStylesheet.ColorFromKey(GetSerializer().ControlBarColor); }
        }

        /// <summary>
        /// Virtual so that a subclass can return a serializer loaded from another source; both
        /// colour properties go through it.
        /// </summary>
        protected virtual TemplateStyleSerializer GetSerializer()
        {
            return TemplateStyleSerializer.SharedSerializer;
        }
    }

    public class TemplateStyleSerializer
    {
        /// <summary>
        /// Protected so that derived serializers can set the shared cache.
        /// </summary>
        protected static TemplateStyleSerializer _serializer;
        public TemplateStyleSerializer()
        {
        }

        public static TemplateStyleSerializer SharedSerializer
        {
            get
            {
                if (_serializer == null)
                {
                    ResourceReader reader = new ResourceReader("TemplateFeatureWebPageStylesheet.json");
                    _serializer = reader.ReadJsonAs<TemplateStyleSerializer>();
                }

                return _serializer;
            }
        }

        public string BackgroundColor { get; set; }
        public string ControlBarColor { get; set; }
    }
}
