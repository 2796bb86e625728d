/*
 * Placeholder list cell showing an EmptyCellView with no selection highlight or separator, at the
 * store stylesheet's empty-cell height.
 */
using Xamarin.Forms;

using ElteVan.GUI.Views;

namespace ElteVan.Template.Feature.BasicStore
{
	public class EmptyCell : ConfigurableViewCell
	{
		public EmptyCell () : base ()
		{
			View = new EmptyCellView ();
			SelectionStyle = ConfigurableCellSelectionStyle.None;
			HideSeparator = true;
			Height = TemplateFeatureBasicStoreStylesheet.EmptyCellHeight;
		}
	}
}
