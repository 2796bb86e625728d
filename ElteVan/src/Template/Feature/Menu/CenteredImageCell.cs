/*
 * A list cell with a fixed height of 84 that hosts CenteredImageCellView, with no selection style
 * and no separator; the page's template selector uses it for footer items.
 */
using ElteVan.GUI.Views;
using Xamarin.Forms;

namespace ElteVan.Template.Feature.Menu
{
    public class CenteredImageCell : ConfigurableViewCell
    {
        public CenteredImageCell()
            : base()
        {
            View = new CenteredImageCellView();
            SelectionStyle = ConfigurableCellSelectionStyle.None;
            HideSeparator = true;
            Height = 84;
        }
    }
}
