/*
 * Draws a section header as a label sitting right on a thin divider stripe, both anchored to the
 * bottom of the view. The constructor styles the label and stripe from
 * TemplateFeatureMenuStylesheet and binds the text to PrimaryText. LayoutChildren then measures
 * the label and places both inside the stylesheet's header margins.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElteVan.Template.Feature.Menu
{
    public partial class SectionHeaderView : ContentView
    {
        /// <summary>
        /// Height of the divider stripe; the layout subtracts it when it works out where the label
        /// goes.
        /// </summary>
        public static readonly double StripeThickness = 1.0;
        public static readonly double VerticalSpacing = 10.0;

        public static string FontFamily
        {
            get;
            set;
        }

        public static Xamarin.Forms.FontAttributes FontAttribute
        {
            get;
            set;
        }

        public static Xamarin.Forms.Color TextColor
        {
            get;
            set;
        }

        public static Xamarin.Forms.Color DividerColor
        {
            get;
            set;
        }

        private static double _textSize;
        /// <summary>
        /// A stored zero counts as unset, so reading it gives 12; setting it to 0 brings back that
        /// default.
        /// </summary>
        public static double TextSize
        {
            get {
                if (_textSize == 0.0) {
                    _textSize = 12;
                }
                return _textSize; 
            }
            set { _textSize = value; }
        }

        public SectionHeaderView()
        {
            InitializeComponent();

            SectionLabel.FontFamily = TemplateFeatureMenuStylesheet.HeaderFont;
            SectionLabel.FontAttributes = TemplateFeatureMenuStylesheet.HeaderFontAttribute;

            SectionLabel.SetBinding(Label.TextProperty, "PrimaryText");
            SectionLabel.FontSize = TemplateFeatureMenuStylesheet.HeaderFontSize;
            SectionLabel.TextColor = TemplateFeatureMenuStylesheet.HeaderFontColor;

            StripeView.BackgroundColor = TemplateFeatureMenuStylesheet.HeaderDividerColor;
        }

        /// <summary>
        /// Example: height 50 and margins of 10 give a label height limit of 50-1-20=29. A label
        /// measured at 16 goes at y=50-1-10-16=23 and the stripe at y=50-10-1=39, so the label's
        /// bottom meets the stripe's top.
        /// </summary>
        protected override void LayoutChildren(double x, double y, double width, double height)
        {
            base.LayoutChildren(x, y, width, height);

            var margins = TemplateFeatureMenuStylesheet.HeaderMargin;

            var maxHeight = height - StripeThickness - margins.Top - margins.Bottom;
            var maxWidth = width - margins.Left - margins.Right;

            var sectionBounds = SectionLabel.Measure(maxWidth, maxHeight);
            AbsoluteLayout.SetLayoutBounds(SectionLabel, new Xamarin.Forms.Rectangle(margins.Left, height - StripeThickness - margins.Bottom - sectionBounds.Request.Height, maxWidth, sectionBounds.Request.Height));
            // The stripe spans the full width and ignores the left and right margins that the
            // label keeps.
            AbsoluteLayout.SetLayoutBounds(StripeView, new Xamarin.Forms.Rectangle(0, height - margins.Bottom - StripeThickness, width, StripeThickness));
        }
    }
}
