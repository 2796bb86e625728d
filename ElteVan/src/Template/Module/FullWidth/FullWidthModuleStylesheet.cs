/*
 * Builds a home cell stylesheet from the shared full-width template settings, copying padding,
 * background, text color, spacing and height in its constructor. GetSerializer is virtual, and an
 * override runs during base construction, before the subclass constructor body.
 */
using ElteVan.GUI.Models;

namespace ElteVan.Template.Module.FullWidth
{
	public class FullWidthModuleStylesheet : HomeCellModelStylesheet
    {
        public FullWidthModuleStylesheet()
        {
            var serializer = GetSerializer();

            this.ContentPadding = serializer.ContentPadding;
            this.BackgroundPadding = serializer.BackgroundPadding;
            this.BackgroundColor = serializer.StandardBackgroundColor;
            this.TextColor = serializer.FontColor;
            this.Spacing = serializer.HorizSpacing;
            this.Height = serializer.CellHeight;
        }

        protected virtual TemplateStyleSerializer GetSerializer()
        {
            return TemplateStyleSerializer.SharedSerializer;
        }
	}
}
