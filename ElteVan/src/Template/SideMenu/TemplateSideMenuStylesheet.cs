/*
 * Every property reads the shared serializer and converts keys through AppStylesheet on each get,
 * so nothing is cached. Some values are derived rather than read: the overlay at three quarters of
 * its alpha, and the user bar's pressed and separator colours from its font colour. Margins, user
 * bar spacing and the bold badge weight are fixed in code.
 */
using Xamarin.Forms;

namespace ElteVan.Template.SideMenu
{
    /// <summary>
    /// The side-menu theme: the values of TemplateSideMenuStylesheet.json turned into colours,
    /// fonts and sizes. Values the file has no key for are fixed here, as in the bottom-bar theme.
    /// </summary>
    public class TemplateSideMenuStylesheet
    {
        public TemplateSideMenuStylesheet()
        {
            // Uses the shared serializer. The protected setter lets a subclass read from another
            // one.
            this.Serializer = TemplateStyleSerializer.SharedSerializer;
        }

        protected TemplateStyleSerializer Serializer { get; set; }

        public bool UpperCaseHeaderTitleText { get { return Serializer.UpperCaseHeaderTitleText; } }

        public Color DefaultActivityIndicator { get { return AppStylesheet.ColorFromKey(Serializer.DefaultActivityIndicator); } }

        /// <summary>
        /// MultiplyAlpha scales the existing alpha: an opaque colour becomes 0.75, and a key colour
        /// at 0.8 becomes 0.6.
        /// </summary>
        public Color DefaultActivityOverlayColor { get { return AppStylesheet.ColorFromKey(Serializer.DefaultActivityOverlayColor).MultiplyAlpha(.75); } }

        public double NavigationBarHeight { get { return Serializer.NavigationBarHeight; } }

        public Color NavigationBarColor { get { return AppStylesheet.ColorFromKey(Serializer.NavigationBarColor); } }

        /// <summary>
        /// The same margin of 6 on all four sides.
        /// </summary>
        public Thickness NavigationBarMargin { get { return new Thickness(6); } }

        public string NavigationBarFont { get { return AppStylesheet.FontFromKey(Serializer.NavigationBarFont); } }

        public double NavigationBarFontSize { get { return Serializer.NavigationBarFontSize; } }

        /// <summary>
        /// The weight comes from the same font key as NavigationBarFont, so family and weight
        /// change together.
        /// </summary>
        public FontAttributes NavigationBarFontAttribute { get { return AppStylesheet.FontAttributeFromFontKey(Serializer.NavigationBarFont); } }

        public Color NavigationBarFontColor { get { return AppStylesheet.ColorFromKey(Serializer.NavigationBarFontColor); } }

        public Color ModalBackgroundColor { get { return AppStylesheet.ColorFromKey(Serializer.ModalBackgroundColor); } }

        public double ModalHeaderHeight { get { return Serializer.ModalHeaderHeight; } }

        public string ModalHeaderFont { get { return AppStylesheet.FontFromKey(Serializer.ModalHeaderFont); } }

        public Color ModalHeaderFontColor { get { return AppStylesheet.ColorFromKey(Serializer.ModalHeaderFontColor); } }

        public FontAttributes ModalHeaderFontAttribute { get { return AppStylesheet.FontAttributeFromFontKey(Serializer.ModalHeaderFont); } }

        public double ModalHeaderFontSize { get { return Serializer.ModalHeaderFontSize; } }

        public double UserBarHeight { get { return Serializer.UserBarHeight; } }

        public double UserBarImageSize { get { return Serializer.UserBarImageSize; } }

        public double UserBarSpacing { get { return 10; } }

        /// <summary>
        /// 20 on the left and right, 10 on the top and bottom.
        /// </summary>
        public Thickness UserBarMargin { get { return new Thickness(20, 10, 20, 10); } }

        public Color UserBarBackgroundColor { get { return AppStylesheet.ColorFromKey(Serializer.UserBarBackgroundColor); } }

        public string UserBarFont { get { return AppStylesheet.FontFromKey(Serializer.UserBarFont); } }

        public FontAttributes UserBarFontAttributes { get { return AppStylesheet.FontAttributeFromFontKey(Serializer.UserBarFont); } }

        public double UserBarFontSize { get { return Serializer.UserBarFontSize; } }

        public Color UserBarFontColor { get { return AppStylesheet.ColorFromKey(Serializer.UserBarFontColor); } }

        /// <summary>
        /// Half the font colour's alpha: opaque white becomes white at 0.5.
        /// </summary>
        public Color UserBarFontDepressedColor { get { return this.UserBarFontColor.MultiplyAlpha(0.50); } }

        /// <summary>
        /// A tenth of the font colour's alpha gives a faint dividing line.
        /// </summary>
        public Color UserBarSeparatorColor { get { return this.UserBarFontColor.MultiplyAlpha(0.1); } }

        public string BadgeFont { get { return AppStylesheet.FontFromKey(Serializer.BadgeFont); } }

        /// <summary>
        /// Always bold, whatever the BadgeFont key says.
        /// </summary>
        public FontAttributes BadgeFontAttributes { get { return FontAttributes.Bold; } }

        public double BadgeFontSize { get { return Serializer.BadgeFontSize; } }

        public Color BadgeColor { get { return AppStylesheet.ColorFromKey(Serializer.BadgeColor); } }

        public Color BadgeFontColor { get { return AppStylesheet.ColorFromKey(Serializer.BadgeFontColor); } }
    }
}
