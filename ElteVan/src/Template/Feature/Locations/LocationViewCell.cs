/*
 * List cell that hosts a LocationView and sizes it with the stylesheet's CellHeight.
 */
using ElteVan.GUI.Views;
using Xamarin.Forms;


namespace ElteVan.Template.Feature.Locations
{
    public class LocationViewCell : ViewCell
    {
        public LocationViewCell()
            : base()
        {
            View = new LocationView();
            Height = TemplateFeatureLocationsStylesheet.CellHeight;
        }
    }
}
