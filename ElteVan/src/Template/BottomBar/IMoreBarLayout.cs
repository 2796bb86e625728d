/*
 * Takes a Xamarin.Forms Animation for the more bar and returns an Action.
 */
using System;
using Xamarin.Forms;

namespace ElteVan.Template.BottomBar {

	public interface IMoreBarLayout {

		Action AnimateMoreBarLayout(Animation moreBarAnimation);
	}

}
