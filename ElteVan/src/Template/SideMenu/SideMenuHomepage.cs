/*
 * Fills in the HomePage hooks for the side-menu template. A scroll view holding the module stack
 * fills an AbsoluteLayout, which also hosts the activity indicator. The content moves through
 * three steps: hidden, then visible but transparent, then faded in. The account given to
 * HandleUserAccount is kept only to bind the drawer's user bar when the menu button is tapped.
 */
using System;
using ElteVan.Domain.DTO.User.V2;
using ElteVan.GUI.Helpers;
using ElteVan.GUI.Home;
using ElteVan.GUI.Views;
using Xamarin.Forms;

namespace ElteVan.Template.SideMenu
{
    /// <summary>
    /// The home of the side-menu template: the home modules in a scrolling stack, and a menu
    /// button in the navigation bar that opens the side drawer (the user bar over the more menu).
    /// </summary>
    public class SideMenuHomepage : HomePage
    {
        readonly StackLayout _stack = new StackLayout { Spacing = 0 };
        readonly ScrollView _scrollView = new ScrollView();
        readonly AbsoluteLayout _pageContent = new AbsoluteLayout();
        readonly ActivityView _activityView;
        NavigationButton _menuButton;
        UserAccount _userAccount;

        public SideMenuHomepage()
        {
            // Replaces the initializer's spacing of 0 with the theme's value.
            _stack.Spacing = TemplateStyleSerializer.SharedSerializer.HomeStackSpacing;
            _scrollView.Content = _stack;
            _pageContent.BackgroundColor = AppStylesheet.ColorFromKey(TemplateStyleSerializer.SharedSerializer.BackgroundColor);
            // Proportional bounds of (0, 0, 1, 1) with all flags make the scroll view fill the
            // whole page.
            AbsoluteLayout.SetLayoutFlags(_scrollView, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(_scrollView, new Rectangle(0, 0, 1, 1));
            _pageContent.Children.Add(_scrollView);
            Content = _pageContent;

            _activityView = ActivityViewHelper.FormatActivityView(new ActivityView());
            // The indicator is presented at construction, while HideAllContent keeps the modules
            // hidden until PrepareContentToBeShown and MakeContentVisible run.
            _activityView.PresentActivityViewInAbsoluteLayout(_pageContent, null);
            HideAllContent();
        }

        public override View LeftItem
        {
            get
            {
                // The button is created on first access and reused after that.
                if (_menuButton == null)
                {
                    _menuButton = new NavigationButton(ImageSource.FromFile("menu.png"));
                    _menuButton.ClickedHandler = () =>
                    {
                        // A new drawer is built on each tap, so it binds whichever account is
                        // current. After logout that account is null.
                        var menu = new SideFeatureMenuView();
                        menu.PagePresenter = PagePresenter;
                        menu.GetTopUserBar().BindingContext = _userAccount;
                        PagePresenter.PresentDrawer(menu);
                    };
                }
                return _menuButton;
            }
        }

        public override StackLayout ModuleContainer => _stack;

        public override bool ShowsNavigationBar => true;

        public override void LayoutForNavigationBar(double barHeight, bool animate, double msecs)
        {
            // Pushes the first module below the navigation bar. The padding changes at once,
            // without using animate or msecs.
            _stack.Padding = new Thickness(0, barHeight, 0, 0);
        }

        protected override void HideAllContent()
        {
            _scrollView.IsVisible = false;
            _scrollView.Opacity = 0;
        }

        protected override void PrepareContentToBeShown()
        {
            _scrollView.IsVisible = true;
            // Opacity is reset to 0 so that the fade in MakeContentVisible starts from
            // transparent.
            _scrollView.Opacity = 0;
        }

        protected override void MakeContentVisible()
        {
            // Fades from the current opacity to 1 over 250 ms. This is only seen if IsVisible was
            // already set true.
            _scrollView.FadeTo(1.0, 250);
        }

        protected override void HandleUserAccount(UserAccount userAccount)
        {
            _userAccount = userAccount;
        }

        protected override void HandleUserLogout()
        {
            _userAccount = null;
        }

        protected override void ShowActivityIndicator(Action onFinish = null)
        {
            // The same activity view is presented again each time, with onFinish passed through.
            _activityView.PresentActivityViewInAbsoluteLayout(_pageContent, onFinish);
        }

        protected override void HideActivityIndicator(Action onFinish = null)
        {
            _activityView.DismissActivityView(onFinish);
        }

        protected override bool UseUpperCaseText()
        {
            return TemplateStyleSerializer.SharedSerializer.UpperCaseHeaderTitleText;
        }
    }
}
