/*
 * Styles a home navigation page that starts on a HomePageList, taking colours, fonts and sizes for
 * the activity overlay, navigation bar and modal header from a TemplateBottomBarStylesheet. The
 * style is applied once during construction, while modal titles and the bar height read the
 * stylesheet again through GetStylesheet each time they are needed.
 */
using System;
using ElteVan.GUI.Home;
using ElteVan.GUI.Helpers;
using Xamarin.Forms;
using ElteVan.GUI.Contracts;

namespace ElteVan.Template.BottomBar
{
    public class NavigationWithHomePageList : HomeNavigationManagerPage
    {
        public NavigationWithHomePageList(INavigationPage rootPage, TemplateBottomBarStylesheet stylesheet) : base(rootPage)
        {
            this.ApplyStylesheet();
        }

        /// <summary>
        /// Default wiring, with a new HomePageList as the root page and a default stylesheet.
        /// </summary>
        public NavigationWithHomePageList() : this(new HomePageList(), new TemplateBottomBarStylesheet())
        {
        }

        /// <summary>
        /// Writes static properties on ActivityViewHelper and NavigationHelper, so these values are
        /// shared by every user of those helpers, not just this page. Because the constructor calls
        /// this, any override of GetStylesheet runs before a derived class's constructor body and
        /// must not depend on state that body sets.
        /// </summary>
        public void ApplyStylesheet()
        {
            TemplateBottomBarStylesheet stylesheet = GetStylesheet();

            ActivityViewHelper.ActivityBackgroundColor = stylesheet.DefaultActivityOverlayColor;
            ActivityViewHelper.ActivityFontColor = stylesheet.DefaultActivityIndicator;
            ActivityViewHelper.ActivityIndicatorColor = stylesheet.DefaultActivityIndicator;

            this.GetNavigationBar().SetDefaultBackgroundColor(stylesheet.NavigationBarColor);
            this.GetNavigationBar().Margin = stylesheet.NavigationBarMargin;
            NavigationHelper.UseUpperCase = stylesheet.UpperCaseHeaderTitleText;
            NavigationHelper.FontFamily = stylesheet.NavigationBarFont;
            NavigationHelper.FontSize = stylesheet.NavigationBarFontSize;
            NavigationHelper.FontAttributes = stylesheet.NavigationBarFontAttribute;
            NavigationHelper.FontColor = stylesheet.NavigationBarFontColor;

            // Apply Modal Style
            this.GetModalContainer().BackgroundColor = stylesheet.ModalBackgroundColor; // modal background
            this.GetModalHeader().HeightRequest = stylesheet.ModalHeaderHeight;  // modal header height
            this.GetModalHeader().BackgroundColor = stylesheet.ModalBackgroundColor; // modal header background
            this.GetModalHeader().GetTitleLabel().FontFamily = stylesheet.ModalHeaderFont; // modal header font-family
            this.GetModalHeader().GetTitleLabel().FontSize = stylesheet.ModalHeaderFontSize; // modal header font-size
            this.GetModalHeader().GetTitleLabel().StandardColor = stylesheet.ModalHeaderFontColor; // modal header font-color
            this.GetModalHeader().GetTitleLabel().FontAttributes = stylesheet.ModalHeaderFontAttribute;
        }

        protected override string FormatModalTitle(string title)
        {
            TemplateBottomBarStylesheet stylesheet = GetStylesheet();

            // A null title is returned unchanged, and with upper-casing on, "Settings" becomes
            // "SETTINGS" under the current culture's casing rules.
            if(stylesheet.UpperCaseHeaderTitleText && title != null )
            {
                return title.ToUpper();
            }

            return title; 
        }

        protected virtual TemplateBottomBarStylesheet GetStylesheet()
        {
            return new TemplateBottomBarStylesheet();
        }

        /// <summary>
        /// Read from a new stylesheet on every access instead of being cached.
        /// </summary>
        public override double NavigationBarHeight
        {
            get{
                return GetStylesheet().NavigationBarHeight;
            }     
        }
    }
}
