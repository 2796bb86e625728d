/*
 * Defines a store section header as a list cell that is not selectable and has no separator. Its
 * content view binds the label text to the context's "Text" property. It lays out a text container
 * pinned to the bottom of the cell, sized to the measured label height plus vertical margins.
 */
using ElteVan.GUI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElteVan.Template.Feature.BasicStore
{
    public class StoreHeaderCell : ConfigurableViewCell
	{
		public StoreHeaderCell ()
		{
            // The cell height and the view's HeightRequest both come from HeaderCellHeight, so the
            // two stay in step.
            View = new StoreHeaderCellView ();
            
            Height = TemplateFeatureBasicStoreStylesheet.HeaderCellHeight;
            SelectionStyle = ConfigurableCellSelectionStyle.None;
            HideSeparator = true;
		}
	}

    public partial class StoreHeaderCellView : ContentView
    {
        public StoreHeaderCellView ()
        {
            InitializeComponent();

            Label.SetBinding(Label.TextProperty, "Text");
            Label.FontAttributes = TemplateFeatureBasicStoreStylesheet.HeaderCellFontAttribute;

            HeightRequest = TemplateFeatureBasicStoreStylesheet.HeaderCellHeight;
        }

        protected override void LayoutChildren(double x, double y, double width, double height) {
            base.LayoutChildren(x, y, width, height);

            Thickness margin = TemplateFeatureBasicStoreStylesheet.HeaderCellMargin;
            double w = width - margin.Left - margin.Right;
            double h = height;
            // The label is measured against the width left after the horizontal margins, so
            // wrapped text yields the correct height.
            var labelSize = Label.Measure(w, h);
            double containerHeight = labelSize.Request.Height + margin.Top + margin.Bottom;

            // Bottom-aligns the container. For example, with height 60, a label height of 20 and
            // top and bottom margins of 8, containerHeight is 36 and the container starts at y 24.
            AbsoluteLayout.SetLayoutBounds(TextContainer, new Rectangle(0, height - containerHeight, width, containerHeight));
            AbsoluteLayout.SetLayoutBounds(Label, new Rectangle(margin.Left, margin.Top, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
        }
    }
}
