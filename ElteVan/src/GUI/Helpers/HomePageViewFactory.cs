/*
 * Picks the home-screen cell view for a model by its cell type, using a fixed set of view keys
 * that are looked up through ViewFactory. Any cell type that none of the branches name falls
 * through to the general view. The returned view is bound to the same model that chose it.
 */
using ElteVan.GUI.Models;
using Xamarin.Forms;

namespace ElteVan.GUI.Helpers
{
  public class HomePageViewFactory
  {
    public static View HomeCellViewFromModel(HomeCellModel model)
    {
			View view = null;
            if (model.CellType == HomeCellType.PointsAndRewards)
            {
                view = (View)ViewFactory.GetViewWithType("HomePagePointsView");
            }
            else if (model.CellType == HomeCellType.Messages)
            {
                view = (View)ViewFactory.GetViewWithType("HomePageMessagesView");
            }
            else if (model.CellType == HomeCellType.Location)
            {
                view = (View)ViewFactory.GetViewWithType("HomePageLocationView");
            }
            else if (model.CellType == HomeCellType.Events)
            {
                view = (View)ViewFactory.GetViewWithType("HomePageEventsView");
            }
            else if (model.CellType == HomeCellType.WaysToEarn)
            {
                view = (View)ViewFactory.GetViewWithType("HomePageWaysToEarnView");
            }
            else if (model.CellType == HomeCellType.WebView)
            {
				view = (View)ViewFactory.GetViewWithType("HomePageWebPageView");
            }
			else
			{
				// Every cell type without its own branch ends here, so a new enum value still gets
				// a view, the general one, and not a null.
				view = (View)ViewFactory.GetViewWithType("HomePageGeneralView");
			}

			// The view takes its data from the model, so the same model object that chose the view
			// also fills it.
			view.BindingContext = model;
      return view;
    }
  }
}
