/*
 * Styles a home navigation page with side-menu template values: ApplyStylesheet copies stylesheet
 * colours, fonts, margins and heights onto the navigation bar, the modal header and container, and
 * the static ActivityViewHelper and NavigationHelper settings. Every styling member reads from the
 * virtual GetStylesheet, so a subclass override changes them all.
 */
using ElteVan.GUI.Contracts;
using ElteVan.GUI.Helpers;
using ElteVan.GUI.Home;
using System;
using Xamarin.Forms;

namespace ElteVan.Template.SideMenu
{
    public class NavigationWithSideMenu : HomeNavigationManagerPage
    {
        public NavigationWithSideMenu(INavigationPage rootPage, TemplateSideMenuStylesheet stylesheet) : base(rootPage)
        {
            // ApplyStylesheet reads GetStylesheet, not the stylesheet argument, and because
            // GetStylesheet is virtual, a subclass override runs here before that subclass's
            // constructor body.
            ApplyStylesheet();
        }

        /// <summary>
        /// Parameterless form builds a SideMenuHomepage root and passes it to the base constructor.
        /// </summary>
        public NavigationWithSideMenu() : this(new SideMenuHomepage(), new TemplateSideMenuStylesheet())
        {
            
        }

        public void ApplyStylesheet()
        {
            var styleSheet = GetStylesheet();

            // ActivityViewHelper and NavigationHelper are static, so these values are shared by
            // every page that uses those helpers, and the last page constructed sets them.
            ActivityViewHelper.ActivityBackgroundColor = styleSheet.DefaultActivityOverlayColor;
            ActivityViewHelper.ActivityFontColor = styleSheet.DefaultActivityIndicator;
            ActivityViewHelper.ActivityIndicatorColor = styleSheet.DefaultActivityIndicator;

            GetNavigationBar().SetDefaultBackgroundColor(styleSheet.NavigationBarColor);
            GetNavigationBar().Margin = styleSheet.NavigationBarMargin;
            NavigationHelper.UseUpperCase = styleSheet.UpperCaseHeaderTitleText;

            NavigationHelper.FontFamily = styleSheet.NavigationBarFont;
            NavigationHelper.FontSize = styleSheet.NavigationBarFontSize;
            NavigationHelper.FontAttributes = styleSheet.NavigationBarFontAttribute;
            NavigationHelper.FontColor = styleSheet.NavigationBarFontColor;

            // Apply stylesheets to popup
            GetModalContainer().BackgroundColor = styleSheet.ModalBackgroundColor;
            GetModalHeader().HeightRequest = styleSheet.ModalHeaderHeight;
            GetModalHeader().BackgroundColor = styleSheet.ModalBackgroundColor;
            GetModalHeader().GetTitleLabel().FontFamily = styleSheet.ModalHeaderFont;
            GetModalHeader().GetTitleLabel().FontSize = styleSheet.ModalHeaderFontSize;
            GetModalHeader().GetTitleLabel().TextColor = styleSheet.ModalHeaderFontColor;
            GetModalHeader().GetTitleLabel().FontAttributes = styleSheet.ModalHeaderFontAttribute;
        }


        /// <summary>
        /// Returns null unchanged. With UpperCaseHeaderTitleText on, "settings" becomes "SETTINGS",
        /// using current-culture casing.
        /// </summary>
        protected override string FormatModalTitle(string title)
        {
            var styleSheet = GetStylesheet();

            if (styleSheet.UpperCaseHeaderTitleText && title != null)
            {
                return title.ToUpper();
            }

            return title;
        }

        /// <summary>
        /// Each call returns a new default instance, so repeated reads never share one object.
        /// </summary>
        protected virtual TemplateSideMenuStylesheet GetStylesheet()
        {
            return new TemplateSideMenuStylesheet();
        }

        /// <summary>
        /// Each read of this property calls GetStylesheet, so an override's height is picked up.
        /// </summary>
        public override double NavigationBarHeight { get { return GetStylesheet().NavigationBarHeight; } }
    }
}
