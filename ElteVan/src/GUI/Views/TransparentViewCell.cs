/*
 * A ViewCell with a static BackgroundColor shared across all instances.
 */
using Xamarin.Forms;

namespace ElteVan.GUI.Views
{
	public class TransparentViewCell : ViewCell
	{
		public TransparentViewCell () : base()
		{

		}

		public static Color BackgroundColor { get; set; }
	}
}
