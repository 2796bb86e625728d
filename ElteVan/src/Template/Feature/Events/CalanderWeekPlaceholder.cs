/*
 * Sizes a placeholder to the height of one calendar day cell, and keeps the last computed height
 * in a static field that every instance shares.
 */
using Xamarin.Forms;

namespace ElteVan.Template.Feature.Events
{
    public class CalanderWeekPlaceholder : BoxView
    {
        public CalanderWeekPlaceholder()
		{
        }

		protected override SizeRequest OnMeasure(double widthConstraint, double heightConstraint)
		{
			if (widthConstraint < double.MaxValue) {
				// Seven cells and six gaps share the width, so with a width of 370 and a spacing
				// of 5 the height is (370 - 30) / 7, about 48.6.
				var newHeight = (widthConstraint - (CalendarWeek.DaySpacing * 6)) / 7;
				if (newHeight != _height) {
					_height = newHeight;
					this.InvalidateMeasure ();
				}
				var measuredSize = new Size(widthConstraint, _height);
				return new SizeRequest(measuredSize, measuredSize);
			} else if ( _height != -1) {
				var measuredSize = new Size(widthConstraint, _height);
				return new SizeRequest (measuredSize, measuredSize);
			} else {
				return base.OnMeasure (widthConstraint, heightConstraint);
			}
		}

		static double _height = -1;
    }
}
