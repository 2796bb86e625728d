/*
 * Chooses a cell template for each list item. Footer items get the centered image cell,
 * Header-type ActionCellModel items get the section header cell, and other ActionCellModel items
 * get the action cell. Any other item yields null. The three templates are built once per selector
 * and reused for every item.
 */
using ElteVan.GUI.Models;
using Xamarin.Forms;

namespace ElteVan.Template.Feature.Menu
{
    public class MorePageCellTemplateSelector : DataTemplateSelector
    {
        private readonly DataTemplate _actionCell;
        private readonly DataTemplate _sectionCell;
        private readonly DataTemplate _footerCell;

        public MorePageCellTemplateSelector()
        {
            _actionCell = new DataTemplate(typeof(ActionCell));
            _sectionCell = new DataTemplate(typeof(SectionHeaderCell));
            _footerCell = new DataTemplate(typeof(CenteredImageCell));
        }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // Checked before the ActionCellModel cast, so a footer item gets the footer template
            // even if it is also an action model.
            if (item is ActionCellFooter)
            {
                return _footerCell;
            }

            var action = item as ActionCellModel;
            if (action != null)
            {
                if (action.ActionType == ActionType.Header)
                {
                    return _sectionCell;
                }
                return _actionCell;
            }
            return null;
        }
    }
}
