/*
 * A horizontal compound layout that uses the horizontal label stylesheet and builds a new
 * LabelModelTile for every model, whatever the model holds.
 */
using ElteVan.GUI.Models;
using ElteVan.GUI.Views;
using Xamarin.Forms;

namespace ElteVan.Template.Module.HorizLabelCompoundLayout
{
  public class HorizLabelCompoundLayout : HorizontalCompoundLayout
  {
    public HorizLabelCompoundLayout ()
    {
      Stylesheet = new HorizontalLabelCompoundStylesheet();
    }

    protected override View SubviewForModel(HomeCellModel model)
    {
      return new LabelModelTile ();
    }
  }
}
