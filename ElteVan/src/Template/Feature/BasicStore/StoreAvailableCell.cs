/*
 * List cell that hosts a StoreAvailableCellView without selection highlighting, at the height the
 * basic-store stylesheet gives available cells.
 */
using Xamarin.Forms;

using ElteVan.GUI.Helpers;
using ElteVan.Mobile.Localization;

namespace ElteVan.Template.Feature.BasicStore
{
	public class StoreAvailableCell: ElteVan.GUI.Views.ConfigurableViewCell
	{
		public StoreAvailableCell ()
		{
			View = new StoreAvailableCellView ();
			SelectionStyle = ElteVan.GUI.Views.ConfigurableCellSelectionStyle.None;
			Height = TemplateFeatureBasicStoreStylesheet.AvailableCellHeight;
		}
	}
}
