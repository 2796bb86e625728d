/*
 * Builds a list cell that hosts a HomePageCellContent view, takes its height from
 * TemplateModuleFullWidthStylesheet and shows no selection highlight.
 */
using Xamarin.Forms;
using ElteVan.GUI.Views;

namespace ElteVan.Template.Module.FullWidth
{
	public class HomePageCell : ConfigurableViewCell
	{
		public HomePageCell ()
		{
			TemplateModuleFullWidthStylesheet stylesheet = new TemplateModuleFullWidthStylesheet ();

			this.View = new HomePageCellContent ();

			this.Height = stylesheet.CellHeight;
			this.SelectionStyle = ConfigurableCellSelectionStyle.None;
		}
	}
}
