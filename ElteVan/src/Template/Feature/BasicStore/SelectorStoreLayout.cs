/*
 * Builds a store screen as an absolute layout with three areas: a horizontally scrolling strip of
 * mode buttons pinned to the bottom, a thin gradient image over the top edge of that strip, and a
 * content scroll view filling the rest. Each child is created lazily by its property getter and
 * cached in a field, so the same instances are reused across layout passes. The constructor adds
 * only the selector strip and the separator. The content area joins the layout once
 * PrepareContentToBePresented is called. LayoutChildren sizes all three from the mode selector's
 * button height.
 */
using Xamarin.Forms;
using ElteVan.GUI.Views;
using Xamarin.Forms.Xaml;
using ElteVan.GUI.Models;

namespace ElteVan.Template.Feature.BasicStore
{
    public class SelectorStoreLayout : AbsoluteLayout
    {
        #region Fields

        HorizontalRadioButton<string> _modeSelector;
        ScrollView _contentScrollView;
        ScrollView _selectorScrollView;
        View _separator;
        #endregion fields

        #region Constructors

        public SelectorStoreLayout ()
        {
            Children.Add (SelectorScrollView);
            // The separator is added after the selector strip, so it is drawn on top of the
            // strip's upper edge.
            Children.Add (Separator);

        }
        #endregion constructors

        #region Properties

        public HorizontalRadioButton<string> ModeSelector {
            get {
                if (_modeSelector == null) {
                    _modeSelector = new HorizontalRadioButton<string> ();
                    _modeSelector.ButtonPadding = new Thickness (10, 10, 10, 10);
                    // The button height includes its own vertical padding: e.g. a small button
                    // height of 30 plus 10 top and 10 bottom gives 50.
                    _modeSelector.ButtonHeight = AppStylesheet.SmallButtonHeight + _modeSelector.ButtonPadding.Top + _modeSelector.ButtonPadding.Bottom;
                    _modeSelector.ButtonSpacing = 10;
                    _modeSelector.BorderColor = TemplateFeatureBasicStoreStylesheet.AvailableCellFontColor.MultiplyAlpha(0.25);
                    _modeSelector.BorderWidth = 1;
                    _modeSelector.Clearable = false;
                    _modeSelector.UnselectedColor = Color.Transparent;
                    _modeSelector.UnselectedTextColor = TemplateFeatureBasicStoreStylesheet.AvailableCellFontColor;
                    _modeSelector.SelectedColor = TemplateFeatureBasicStoreStylesheet.TypeSelectorButtonColor;
                    _modeSelector.SelectedTextColor = AppStylesheet.ButtonFontColor;
                    _modeSelector.BadgeFont = TemplateFeatureBasicStoreStylesheet.BadgeFont;
                    _modeSelector.BadgeFontAttrib = TemplateFeatureBasicStoreStylesheet.BadgeFontAttribute;
                    _modeSelector.BadgeFontSize = TemplateFeatureBasicStoreStylesheet.BadgeFontSize;
                    _modeSelector.BadgeFontColor = TemplateFeatureBasicStoreStylesheet.BadgeFontColor;
                    _modeSelector.BadgeColor = TemplateFeatureBasicStoreStylesheet.BadgeColor;
                }
                return _modeSelector;
            }
        }

        public ScrollView ContentScrollView {
            get {

                if (_contentScrollView == null) {

                    _contentScrollView = new ScrollView ();
                    _contentScrollView.BackgroundColor = TemplateFeatureBasicStoreStylesheet.BackgroundColor;
                }
                return _contentScrollView;
            }
        }

        #endregion properties

        /// <summary>
        /// Reading this property also creates ModeSelector, since the selector becomes the scroll
        /// view's content.
        /// </summary>
        protected ScrollView SelectorScrollView {
            get {
                if (_selectorScrollView == null) {
                    _selectorScrollView = new ScrollView ();
                    _selectorScrollView.Orientation = ScrollOrientation.Horizontal;
                    _selectorScrollView.Content = ModeSelector;
                }
                return _selectorScrollView;
            }
        }

        protected View Separator {
            get {
                if (_separator == null) {
                    _separator = new Image {
                        Source = ImageSource.FromFile ("gradientTOP.png"),
                        Aspect = Aspect.Fill
                    };
                }
                return _separator;
            }
        }

        protected override void LayoutChildren (double x, double y, double width, double height)
        {
            base.LayoutChildren (x, y, width, height);

            // h is the height of the bottom strip. For example, with ButtonHeight 50, zero margins
            // and a height of 600, the strip spans 550 to 600, the separator 550 to 557 and the
            // content 0 to 550.
            var h = ModeSelector.ButtonHeight + ModeSelector.Margin.Top + ModeSelector.Margin.Bottom;

            AbsoluteLayout.SetLayoutBounds (SelectorScrollView, new Rectangle (0, height - h, width, h));
            AbsoluteLayout.SetLayoutBounds (Separator, new Rectangle (0, height - h, width, 7));
            AbsoluteLayout.SetLayoutBounds (ContentScrollView, new Rectangle (0, 0, width, height - h));
        }

        /// <summary>
        /// Adds the content view only on the first call; the Parent check keeps repeated calls from
        /// adding it twice.
        /// </summary>
        public void PrepareContentToBePresented()
        {
            if (ContentScrollView.Parent == null) {
                Children.Add (ContentScrollView);
            }
        }
    }
}
