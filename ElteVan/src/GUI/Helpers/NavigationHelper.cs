/*
 * Builds navigation bar parts for a NavigationManagerPage: square image buttons sized to the bar,
 * a back button that pops the page, and a title label. The title's case, font and color come from
 * static properties that are read each time a title is created. They must therefore be set
 * beforehand, and changing them later does not restyle labels already built.
 */
using System;
using ElteVan.GUI.Views;
using Xamarin.Forms;

namespace ElteVan.GUI.Helpers
{
    public static class NavigationHelper
    {
        public static bool UseUpperCase
        {
            set;
            get;
        }

        public static string FontFamily
        {
            set;
            get;
        }

        public static double FontSize
        {
            set;
            get;
        }

        public static FontAttributes FontAttributes
        {
            set;
            get;
        }

        public static Color FontColor
        {
            set;
            get;
        }

        public static NavigationButton FormattedBackButtonForNavigationManagerPage(NavigationManagerPage navPage)
        {
            // The image is back.png, and the click handler pops the page, passing true to PopPage.
            NavigationButton navButton = FormattedButtonForNavigationManagerPage(ImageSource.FromFile("back.png"), navPage);

            navButton.ClickedHandler = () => {
                navPage.PopPage(true);
            };

            return navButton;
        }

        public static NavigationButton FormattedButtonForNavigationManagerPage(ImageSource image, NavigationManagerPage navPage)
        {
            NavigationButton navButton = new NavigationButton(image);
            NavigationBar navBar = navPage.GetNavigationBar();
            // The side of the square is the bar height minus the bar's top and bottom margins. For
            // example, a bar height of 44 with margins of 4 and 4 gives a 36 by 36 button.
            double buttonSquare = navPage.NavigationBarHeight 
                                    - navBar.Margin.Top 
                                    - navBar.Margin.Bottom;
            navButton.WidthRequest = buttonSquare;
            navButton.HeightRequest = buttonSquare;

            return navButton;
        }

        public static Label FormattedTitleForNavigationManagerPage(string title)
        {
            // A null title becomes an empty label instead of failing in ToUpper.
            if(title == null)
            {
                title = string.Empty;
            }

            if (UseUpperCase)
            {
                // ToUpper uses the current culture's casing rules.
                title = title.ToUpper();
            }

            Label label = new CustomFontStateLabel{
                   Text = title,
                   FontFamily = FontFamily,
                   FontSize = FontSize,
                   FontAttributes = FontAttributes,
                   StandardColor = FontColor
            };

            return label;
        }
    }
}
