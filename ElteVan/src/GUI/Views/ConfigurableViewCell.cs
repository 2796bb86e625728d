/*
 * A list cell that only stores a selection style and whether to hide its separator.
 */
using Xamarin.Forms;

using ElteVan.GUI.Models;

namespace ElteVan.GUI.Views
{
	public class ConfigurableViewCell : ViewCell
	{
		public ConfigurableViewCell()
		{
		}

		public ConfigurableCellSelectionStyle SelectionStyle { get; set; }

		public bool HideSeparator { get; set; }
	}
}
