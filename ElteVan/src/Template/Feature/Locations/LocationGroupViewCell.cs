/*
 * A location list cell that adds an upper-case brand line, taken from the location's group name,
 * above the standard location content.
 */
using System;
using Xamarin.Forms;

namespace ElteVan.Template.Feature.Locations
{
	public class LocationGroupViewCell : LocationViewCell
	{
		public LocationGroupViewCell ()
		{
			View = new LocationGroupView ();
			// The fixed height comes from the stylesheet, not from the content's measured size.
			Height = TemplateFeatureLocationsStylesheet.CellHeight;
		}
	}
	public class LocationGroupView : LocationView
	{
		Label _brandLabel;
		public LocationGroupView()
		{
			var stack = GetContentStack ();
			// Inserting at index 0 puts the brand label above everything LocationView has already
			// placed in the stack.
			stack.Children.Insert (0, BrandLabel);
		}

		protected Label BrandLabel
		{
			get
			{
				if (_brandLabel == null) {
					_brandLabel = new Label ();
					_brandLabel.LineBreakMode = LineBreakMode.TailTruncation;
					_brandLabel.TextColor = TemplateFeatureLocationsStylesheet.FontColor;
					_brandLabel.FontFamily = TemplateFeatureLocationsStylesheet.TitleFont;
					_brandLabel.FontAttributes = TemplateFeatureLocationsStylesheet.TitleFontAttributeValue;
					// Uses the title font family and attributes but the distance font size.
					_brandLabel.FontSize = TemplateFeatureLocationsStylesheet.DistanceFontSize;
				}

				return _brandLabel;
			}
		}
		protected override void OnBindingContextChanged () 
		{
			base.OnBindingContextChanged ();
			var item = BindingContext as ElteVan.Domain.DTO.Business.V2.Location;
			if (item != null)
			{
                // A missing group or an empty name sets the text to null, which clears any name
                // left from an earlier binding. A binding context that isn't a Location leaves the
                // label untouched.
                if(item.Group != null && !String.IsNullOrEmpty(item.Group.Name))
                {
                    BrandLabel.Text = item.Group.Name.ToUpper();
                }
                else
                {
                    BrandLabel.Text = null;
                }
			}
		}
	}
}
