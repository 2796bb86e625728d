/*
 * Turns the raw style values in TemplateStyleSerializer.SharedSerializer into values the
 * confirmation views can use. Font keys are resolved by AppStylesheet into a font name and a font
 * attribute string. Color keys become Colors, and sizes pass through unchanged. Every getter reads
 * the shared serializer on each access, so the first use of any property loads the JSON resource.
 */
using Xamarin.Forms;
using ElteVan.GUI.Helpers;

namespace ElteVan.Template.Feature.RewardConfirmation
{
    public static class TemplateFeatureRewardConfirmationStylesheet
    {
        /// <summary>
        /// SuccessFont and SuccessFontAttribute read the same key, so the family and its attribute
        /// always come from one setting.
        /// </summary>
        public static string SuccessFont
        {
            get
            {
                return AppStylesheet.FontFromKey(TemplateStyleSerializer.SharedSerializer.SuccessFont);
            }
        }

        public static string SuccessFontAttribute
        {
            get
            {
                // The attribute is returned as its string form rather than the enum value.
                return AppStylesheet.FontAttributeFromFontKey(TemplateStyleSerializer.SharedSerializer.SuccessFont).ToString();
            }
        }

        public static double SuccessFontSize
        {
            get
            {
                return TemplateStyleSerializer.SharedSerializer.SuccessFontSize;
            }
        }

        /// <summary>
        /// Like the other colors, this holds a key in the JSON that ColorFromKey resolves, not a
        /// literal color.
        /// </summary>
        public static Color FontColor
        {
            get
            {
                return AppStylesheet.ColorFromKey(TemplateStyleSerializer.SharedSerializer.FontColor);
            }
        }

        public static Color CloseButtonColor
        {
            get
            {
                return AppStylesheet.ColorFromKey(TemplateStyleSerializer.SharedSerializer.CloseButtonColor);
            }
        }

        /// <summary>
        /// Has no key of its own: it is always a darkened form of CloseButtonColor, so changing
        /// that key moves both colors.
        /// </summary>
        public static Color CloseButtonDepressedColor
        {
            get
            {
                return AppStylesheet.DarkenedColorFromColor(CloseButtonColor);
            }
        }

        /// <summary>
        /// PrimaryPointConfirmView uses this for both badge width and height, and its point font
        /// sizes are fractions of it.
        /// </summary>
        public static double BadgeSize
        {
            get
            {
                return TemplateStyleSerializer.SharedSerializer.BadgeSize;
            }
        }

        public static Color BadgeColor
        {
            get
            {
                return AppStylesheet.ColorFromKey(TemplateStyleSerializer.SharedSerializer.BadgeColor);
            }
        }

        /// <summary>
        /// RewardFont also feeds RewardFontAttribute, so the reward name and message rows share one
        /// font key.
        /// </summary>
        public static string RewardFont
        {
            get
            {
                return AppStylesheet.FontFromKey(TemplateStyleSerializer.SharedSerializer.RewardFont);
            }
        }

        public static string RewardFontAttribute
        {
            get
            {
                return AppStylesheet.FontAttributeFromFontKey(TemplateStyleSerializer.SharedSerializer.RewardFont).ToString();
            }
        }

        public static double RewardNameFontSize
        {
            get
            {
                return TemplateStyleSerializer.SharedSerializer.RewardNameFontSize;
            }
        }

        public static double RewardMessageFontSize
        {
            get
            {
                return TemplateStyleSerializer.SharedSerializer.RewardMessageFontSize;
            }
        }

        /// <summary>
        /// PointFont and PointFontAttribute resolve one key, and PointColor is resolved separately
        /// from its own key.
        /// </summary>
        public static string PointFont
        {
            get
            {
                return AppStylesheet.FontFromKey(TemplateStyleSerializer.SharedSerializer.PointFont);
            }
        }

        public static string PointFontAttribute
        {
            get
            {
                return AppStylesheet.FontAttributeFromFontKey(TemplateStyleSerializer.SharedSerializer.PointFont).ToString();
            }
        }

        public static Color PointColor
        {
            get
            {
                return AppStylesheet.ColorFromKey(TemplateStyleSerializer.SharedSerializer.PointColor);
            }
        }
    }
}
