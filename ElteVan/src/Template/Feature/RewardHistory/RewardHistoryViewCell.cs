/*
 * A list cell that wraps a RewardHistoryView with no selection style; its height starts at 100 and
 * is reset to the stylesheet's CellHeight on every rebind.
 */
using Xamarin.Forms;
using ElteVan.GUI.Views;

namespace ElteVan.Template.Feature.RewardHistory
{
	public class RewardHistoryViewCell : ConfigurableViewCell
	{
		public RewardHistoryViewCell ()
		{
			View = new RewardHistoryView ();
			Height = 100;
			SelectionStyle = ConfigurableCellSelectionStyle.None;
		}

		protected override void OnBindingContextChanged ()
		{
			base.OnBindingContextChanged ();

			Height = TemplateFeatureRewardHistoryStylesheet.CellHeight;
		}
	}
}
