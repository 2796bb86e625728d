/*
 * Renders one menu row: a state image on the left, a label bound to PrimaryText, and for
 * AdjustSetting models a switch on the right that is two-way bound to Setting. LayoutChildren
 * places all three by hand inside the stylesheet's cell margin, and shows or hides the switch
 * according to the bound model. OnBindingContextChanged keeps one Toggled handler in
 * _toggledHandler, so a row reused for a new model reports switch changes only for that model.
 */
using System;
using ElteVan.GUI.Models;
using ElteVan.GUI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElteVan.Template.Feature.Menu
{
    public partial class ActionCellView : ContentView
    {
        /// <summary>
        /// Horizontal gap in layout units, used between the image and the label and between the
        /// label and the switch.
        /// </summary>
        public static readonly double ElementSpacing = 10.0;

        private static double _fontSize;
        /// <summary>
        /// A stored value of zero counts as unset, so reading it gives 20, and setting it to 0
        /// brings back that default.
        /// </summary>
        public static double FontSize
        {
            get {
                if (_fontSize == 0.0) {
                    _fontSize = 20.0;
                }
                return _fontSize;
            }
            set { _fontSize = value; }
        }

        private static string _fontFamily;
        /// <summary>
        /// The font is looked up from the stylesheet key "Regular" on the first read; setting null
        /// makes the next read look it up again.
        /// </summary>
        public static string FontFamily
        {
            get {
                if (_fontFamily == null) {
                    _fontFamily = AppStylesheet.FontFromKey("Regular");
                }
                return _fontFamily;
            }
            set { _fontFamily = value; }
        }

        /// <summary>
        /// Worked out again on every read from the current FontFamily, so it follows any later
        /// change to that property.
        /// </summary>
        public static Xamarin.Forms.FontAttributes FontAttribute
        {
            get { return AppStylesheet.FontAttributeFromFontKey(FontFamily); }
        }

        public static Xamarin.Forms.Color FontColor
        {
            get;
            set;
        }

        /// <summary>
        /// The handler is kept so it can be detached when the binding context changes; an anonymous
        /// lambda could not be removed.
        /// </summary>
        private EventHandler<ToggledEventArgs> _toggledHandler;

        public ActionCellView()
        {
            InitializeComponent();

            ActionLabel.SetBinding(Label.TextProperty, "PrimaryText");
            ActionLabel.FontSize = TemplateFeatureMenuStylesheet.ActionFontSize;
            ActionLabel.FontFamily = TemplateFeatureMenuStylesheet.ActionFont;
            ActionLabel.FontAttributes = TemplateFeatureMenuStylesheet.ActionFontAttribute;
            ActionLabel.TextColor = TemplateFeatureMenuStylesheet.ActionFontColor;

            // The binding is two-way, so the switch both shows the model's Setting and writes user
            // changes back to it.
            ActionSwitch.SetBinding(Switch.IsToggledProperty, new Binding("Setting", BindingMode.TwoWay, null, null));
            StateImage.GetStateImage().SetBinding(ElteVan.GUI.Views.StateImage.StandardImageSourceProperty, "ImageSource");

            StateImage.GetBadge().IsVisible = false;
        }

        /// <summary>
        /// Example: width 320, height 60, margin 10 on each side gives an inner height of 40 and an
        /// inner width of 300. The image goes at (10,10,40,40). A 50x30 switch goes at
        /// x=300-50+10=260, y=(40-30)/2+10=15. The label starts at x=10+40+10=60 and is
        /// 300-40-10-50-10=190 wide.
        /// </summary>
        protected override void LayoutChildren(double x, double y, double width, double height)
        {
            base.LayoutChildren(x, y, width, height);

            var margin = TemplateFeatureMenuStylesheet.CellMargin;

            var elementX = margin.Left;
            var elementY = margin.Top;
            var elementHeight = height - margin.Top - margin.Bottom;
            var elementWidth = width - margin.Left - margin.Right;

            // The image is a square whose side equals the inner height, so the label's offset
            // depends on the row height.
            AbsoluteLayout.SetLayoutBounds(StateImage, new Rectangle(elementX, elementY, elementHeight, elementHeight));

            var needsWidthSpace = false;
            var actionSwitchSize = new SizeRequest();
            // If the context is not an ActionCellModel, the switch's visibility is left as it was
            // and the label gets the full remaining width.
            if (BindingContext is ActionCellModel) {
                var model = BindingContext as ActionCellModel;
                if (model.ActionType == ActionType.AdjustSetting)
                {
                    ActionSwitch.IsVisible = true;

                    needsWidthSpace = true;
                    actionSwitchSize = ActionSwitch.Measure(elementWidth, elementHeight);
                    // Right-aligns the switch against the right margin and centres it vertically
                    // in the inner height.
                    elementX = elementWidth - actionSwitchSize.Request.Width + margin.Left;
                    elementY = (elementHeight - actionSwitchSize.Request.Height) / 2.0 + margin.Top;

                    AbsoluteLayout.SetLayoutBounds(ActionSwitch, new Rectangle(elementX, elementY, actionSwitchSize.Request.Width, actionSwitchSize.Request.Height));
                }
                else
                {
                    ActionSwitch.IsVisible = false;
                }
            }

            // The label always starts after the image plus one spacing gap, whether or not a
            // switch is shown.
            elementX = margin.Left + elementHeight + ElementSpacing;
            elementY = margin.Top;
            elementWidth = elementWidth - elementHeight - ElementSpacing;

            if (needsWidthSpace)
            {
                elementWidth = elementWidth - actionSwitchSize.Request.Width - ElementSpacing;
            }

            AbsoluteLayout.SetLayoutBounds(ActionLabel, new Rectangle(elementX, elementY, elementWidth, elementHeight));
        }

        protected override void OnBindingContextChanged()
        {
            if (_toggledHandler != null)
            {
                ActionSwitch.Toggled -= _toggledHandler;
                _toggledHandler = null;
            }
            base.OnBindingContextChanged();
            var model = BindingContext as ActionCellModel;
            if (model != null)
            {
                // The previous model's handler is removed before the context changes, so a reused
                // cell only runs the handler for its current model.
                if (model.ActionType == ActionType.AdjustSetting)
                {
                    // The closure captures this model. It writes the new value before calling the
                    // responder, so HandleAction sees the toggled state.
                    _toggledHandler = (sender, e) => {
                        model.Setting = e.Value;
                        model.Responder.HandleAction(model);
                    };
                    ActionSwitch.Toggled += _toggledHandler;
                }
            }
        }
    }
}
