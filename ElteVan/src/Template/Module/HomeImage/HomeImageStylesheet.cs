/*
 * Seeds a home image cell's stylesheet with the in-app defaults read from the shared HomeImage
 * serializer; HomeImageLayout merges server or theme values over these.
 */
using ElteVan.GUI.Helpers;
using ElteVan.GUI.Models;
using Xamarin.Forms;

namespace ElteVan.Template.Module.HomeImage
{
	public class HomeImageStylesheet : HomeCellModelStylesheet
	{
		public HomeImageStylesheet ()
		{
			//In App default values
			this.Height = TemplateStyleSerializer.SharedSerializer.CellHeight;
			this.BackgroundColor = TemplateStyleSerializer.SharedSerializer.BackgroundColor;

			this.BackgroundPadding = TemplateStyleSerializer.SharedSerializer.BackgroundPadding;
			this.ContentPadding = TemplateStyleSerializer.SharedSerializer.ContentPadding;
		}

	}

}
