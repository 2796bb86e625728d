/*
 * Group header row that hosts a GroupedHeaderCellView and sets height to twice the font size plus
 * 20, so 52 for size 16.
 */
using System;

using Xamarin.Forms;

namespace ElteVan.GUI.Views
{
	public class GroupHeaderCell : ViewCell
	{
		public GroupHeaderCell() : base()
		{
			View = new GroupedHeaderCellView();
			Height = Math.Round(GroupedHeaderCellView.HeaderFontSize * 2) + 20;
		}
	}
}
