/*
 * Tile-level stylesheet that takes its paddings and background colour from the shared serializer's
 * tile values and its text colour from AppStylesheet's button font colour.
 */
using ElteVan.GUI;
using ElteVan.GUI.Models;

namespace ElteVan.Template.Module.HorizLabelCompoundLayout
{
	public class LabelTileHomeModelStylesheet : HomeCellModelStylesheet
	{
		public LabelTileHomeModelStylesheet ()
		{
			this.ContentPadding = TemplateStyleSerializer.SharedSerializer.TileContentPadding;
			this.BackgroundPadding = TemplateStyleSerializer.SharedSerializer.TileBackgroundPadding;
			this.BackgroundColor = TemplateStyleSerializer.SharedSerializer.TileBackgroundColor;
			this.TextColor = AppStylesheet.ButtonFontColorString;
		}


	}
}
