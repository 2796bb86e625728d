/*
 * Holds the raw style settings for the reward confirmation views, read from an embedded JSON
 * resource. SharedSerializer creates the shared instance on first access by reading
 * TemplateFeatureRewardConfirmationStylesheet.json and deserializing it into this type, then
 * returns that same instance on later calls. Font and color entries are stored as keys, not final
 * values; TemplateFeatureRewardConfirmationStylesheet resolves them through AppStylesheet.
 */
using ElteVan.GUI.Helpers;

namespace ElteVan.Template.Feature.RewardConfirmation
{
    public class TemplateStyleSerializer
    {
        /// <summary>
        /// Null means the resource has not been loaded yet. Being public, it can also be read or
        /// replaced directly, bypassing the lazy load.
        /// </summary>
        public static TemplateStyleSerializer _serializer;

        public TemplateStyleSerializer()
        {

        }

        public static TemplateStyleSerializer SharedSerializer
        {
            get
            {
                if (_serializer == null)
                {
                    var reader = new ResourceReader("TemplateFeatureRewardConfirmationStylesheet.json");
                    // If deserialization yields null, the field stays null and the next access
                    // reads the resource again.
                    _serializer = reader.ReadJsonAs<TemplateStyleSerializer>();
                }
                return _serializer;
            }
        }

        public string SuccessFont
        {
            get;
            set;
        }

        public double SuccessFontSize
        {
            get;
            set;
        }

        public string FontColor
        {
            get;
            set;
        }

        public string CloseButtonColor
        {
            get;
            set;
        }

        public double BadgeSize
        {
            get;
            set;
        }

        public string BadgeColor
        {
            get;
            set;
        }

        public string RewardFont
        {
            get;
            set;
        }

        public double RewardNameFontSize
        {
            get;
            set;
        }

        public double RewardMessageFontSize
        {
            get;
            set;
        }

        public string PointFont
        {
            get;
            set;
        }

        public string PointColor
        {
            get;
            set;
        }
    }
}
