/*
 * A fixed-height strip holding a horizontally scrolling row of radio-style buttons, with a thin
 * gradient image across its top edge. The parts are created lazily on first access. Layout
 * stretches the scroll view over the whole strip and pins the gradient to the top 7 units. The
 * selector starts at the scaled screen width, and callers can widen it so it scrolls.
 */
using System;
using Xamarin.Forms;
using Autofac;

namespace ElteVan.Template.Feature.Locations
{
    public class SelectorLayout : AbsoluteLayout
    {
        /// <summary>
        /// Read from the stylesheet once, when the type is initialised. It sets the height of both
        /// the strip and the selector.
        /// </summary>
        public static double SelectorHeight = TemplateFeatureLocationsStylesheet.SelectorHeight;

        View _separator;
        ElteVan.GUI.Views.HorizontalRadioButton<Guid?> _selector;
        ScrollView _selectorScroll;

        public SelectorLayout() : base()
        {
            // The strip is slightly darker than the page background.
            BackgroundColor = TemplateFeatureLocationsStylesheet.BackgroundColor.AddLuminosity (-0.05);
            HeightRequest = SelectorHeight;
            MinimumHeightRequest = SelectorHeight;
            // The separator is added first, so the scroll view is drawn over it.
            Children.Add (Separator);
            Children.Add (SelectorScroll);
        }

        protected View Separator
        {
            get
            {
                if(_separator == null)
                {
                    _separator = new Xamarin.Forms.Image { Source = ImageSource.FromFile ("gradientTOP.png"), Aspect = Aspect.Fill};
                }
                return _separator;
            }
        }
        public ElteVan.GUI.Views.HorizontalRadioButton<Guid?> Selector
        {
            get
            {
                if(_selector == null)
                {
                    // The padding has zero top and bottom, so a button's height equals the
                    // selector height. LocationGroupPage's width formula relies on this.
                    _selector = new ElteVan.GUI.Views.HorizontalRadioButton<Guid?> ();
                    _selector.ButtonSpacing = 10;
                    _selector.ButtonPadding = new Thickness (10, 0, 10, 0);
                    _selector.MinimumHeightRequest = SelectorHeight;
                    _selector.HeightRequest = SelectorHeight;
                    _selector.SelectedColor = TemplateFeatureLocationsStylesheet.SelectorButtonColor;
                    _selector.UnselectedColor = Color.Transparent;

                    var platform = App.Container.Resolve<ElteVan.GUI.Services.Contracts.IScreenSize> ();
                    // The starting width is the scaled screen width, so the buttons fill at least
                    // the visible width.
                    Size screenSize = platform.GetScaledScreenSize ();

                    double buttonHeight = AppStylesheet.ButtonHeight;
                    double contentWidth = screenSize.Width;
                    _selector.MinimumWidthRequest = contentWidth;
                    _selector.WidthRequest = contentWidth;
                }
                return _selector;
            }
        }
        public ScrollView SelectorScroll
        {
            get
            {
                if (_selectorScroll == null) {
                    _selectorScroll = new ScrollView ();
                    _selectorScroll.Orientation = ScrollOrientation.Horizontal;
                    _selectorScroll.Content = Selector;
                }
                return _selectorScroll;
            }
        }
        /// <summary>
        /// The base layout runs first. Then the scroll view is given the full strip and the
        /// separator a 7-unit strip along the top, both at the origin.
        /// </summary>
        protected override void LayoutChildren (double x, double y, double width, double height)
        {
            base.LayoutChildren (x, y, width, height);
            AbsoluteLayout.SetLayoutBounds (SelectorScroll, new Rectangle (0, 0, width, height));
            AbsoluteLayout.SetLayoutBounds (Separator, new Rectangle (0, 0, width, 7));
        }
    }
}
