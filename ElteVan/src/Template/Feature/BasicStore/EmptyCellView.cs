/*
 * View for the empty cell; its label text binds to the binding context's Text property, and its
 * height matches EmptyCell's.
 */
using Xamarin.Forms;

namespace ElteVan.Template.Feature.BasicStore
{
	public partial class EmptyCellView : ContentView
	{
		public EmptyCellView ()
		{
			InitializeComponent ();

			Label.SetBinding (Label.TextProperty, "Text");

			// set dims
			HeightRequest = TemplateFeatureBasicStoreStylesheet.EmptyCellHeight;
			Label.FontAttributes = TemplateFeatureBasicStoreStylesheet.EmptyFontAttribute;
		}
	}
}
