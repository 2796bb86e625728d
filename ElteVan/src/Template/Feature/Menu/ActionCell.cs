/*
 * A menu row that uses `ActionCellView` with a fixed height and no separator. Only rows whose
 * bound `ActionCellModel` presents a page get the default selection highlight.
 */
using Xamarin.Forms;
using ElteVan.GUI.Views;
using ElteVan.GUI.Models;

namespace ElteVan.Template.Feature.Menu
{
  public class ActionCell : ConfigurableViewCell
  {
    public ActionCell () : base()
    {
      View = new ActionCellView ();
      HideSeparator = true;
      Height = TemplateFeatureMenuStylesheet.CellHeight;
    }

		protected override void OnBindingContextChanged ()
		{
			base.OnBindingContextChanged ();

			ActionCellModel model = (this.BindingContext as ActionCellModel);

			// A context that is null or not an `ActionCellModel` leaves the previous
			// `SelectionStyle` in place.
			if (model != null) {
				if (model.ActionType == ActionType.PresentPage) {
					this.SelectionStyle = ElteVan.GUI.Views.ConfigurableCellSelectionStyle.Default;
				} else {
					this.SelectionStyle = ElteVan.GUI.Views.ConfigurableCellSelectionStyle.None;
				}
			}
		}
  }
}
