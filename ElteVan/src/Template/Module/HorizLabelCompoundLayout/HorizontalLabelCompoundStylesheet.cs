/*
 * Supplies the row-level HomeCellModelStylesheet for this layout, copying spacing, height,
 * paddings and background colour straight from the shared TemplateStyleSerializer values.
 */
using ElteVan.GUI.Models;

namespace ElteVan.Template.Module.HorizLabelCompoundLayout
{
	public class HorizontalLabelCompoundStylesheet : HomeCellModelStylesheet
	{
		public HorizontalLabelCompoundStylesheet()
		{
			this.Spacing = TemplateStyleSerializer.SharedSerializer.HorizSpacing;
			this.Height = TemplateStyleSerializer.SharedSerializer.CellHeight;
			this.ContentPadding = TemplateStyleSerializer.SharedSerializer.ContentPadding;
			this.BackgroundPadding = TemplateStyleSerializer.SharedSerializer.BackgroundPadding;
			this.BackgroundColor = TemplateStyleSerializer.SharedSerializer.BackgroundColor;
		}
	}
}
