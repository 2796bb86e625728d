/*
 * A badged state button that reports its size by measuring its ContentView under the given
 * constraints, in place of the base measuring.
 */
using Xamarin.Forms;
using ElteVan.GUI.Views;

namespace ElteVan.Template.Feature.Locations
{
	public class CallButton : BadgedStateButton
	{
		public CallButton () {}

		protected override SizeRequest OnMeasure (double widthConstraint, double heightConstraint)
		{
			return ContentView.Measure (widthConstraint, heightConstraint);
		}
	}
}
