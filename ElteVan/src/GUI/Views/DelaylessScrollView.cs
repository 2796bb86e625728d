/*
 * A scroll view subclass that adds no members or behavior of its own.
 */
using Xamarin.Forms;

namespace ElteVan.GUI.Views
{
	public class DelaylessScrollView : ScrollView
	{
		public DelaylessScrollView()
		{
		}
	}
}
