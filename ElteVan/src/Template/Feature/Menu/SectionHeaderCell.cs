/*
 * A list cell that hosts SectionHeaderView, with no separator and no selection style, sized from
 * the stylesheet's header height.
 */
using ElteVan.GUI.Views;
using Xamarin.Forms;

namespace ElteVan.Template.Feature.Menu
{
    public class SectionHeaderCell : ConfigurableViewCell
    {
        private static double _headerHeight;
        /// <summary>
        /// Falls back to 50 when unset or set to zero. The constructor takes the cell height from
        /// TemplateFeatureMenuStylesheet.HeaderHeight, not from this property.
        /// </summary>
        public static double HeaderHeight
        {
            get
            {
                if (_headerHeight == 0.0)
                {
                    _headerHeight = 50.0;
                }
                return _headerHeight;
            }
            set { _headerHeight = value; }
        }

        public SectionHeaderCell()
            : base()
        {
            View = new SectionHeaderView();
            HideSeparator = true;
            Height = TemplateFeatureMenuStylesheet.HeaderHeight;
            SelectionStyle = ConfigurableCellSelectionStyle.None;
        }
    }
}
