/*
 * List cell for one activity entry, hosting an ActivityViewCellContent at the stylesheet's cell
 * height without selection highlighting.
 */
using Xamarin.Forms;

using ElteVan.GUI.Views;

namespace ElteVan.Template.Feature.Activity
{
	public class ActivityViewCell : ConfigurableViewCell
	{
		public ActivityViewCell () : base()
		{
			View = new ActivityViewCellContent ();
			Height = TemplateFeatureActivityStylesheet.ActivityCellHeight;
			SelectionStyle = ConfigurableCellSelectionStyle.None;
		}
	}
}
