/*
 * Runs a home page whose modules sit in a scroll view above a collapsible bottom bar (MoreBar),
 * styled from TemplateBottomBarStylesheet. The constructor hands the bar, scroll view, page and
 * extra-content area to PageContent. It also colours the background, sets up the activity overlay,
 * and listens for a page presenter to forward to the bar. Content then moves through three
 * overrides: HideAllContent makes bar and scroll view invisible, PrepareContentToBeShown makes
 * them visible but transparent, and MakeContentVisible fades them in. Account changes reach the
 * bar only through its BindingContext.
 */
using System;
using ElteVan.Domain.DTO.User.V2;
using ElteVan.Domain.Services.Contracts.V2;
using ElteVan.GUI.Contracts;
using ElteVan.GUI.Helpers;
using ElteVan.GUI.Home;
using ElteVan.GUI.Views;
using Xamarin.Forms;

namespace ElteVan.Template.BottomBar
{
    public partial class HomePageList : HomePage
    {
        // Activity indicator
        ActivityView _activityView;
        /// <summary>
        /// Created on first read of CenterItem and reused afterwards.
        /// </summary>
        Image _logo;

        public HomePageList() : base()
        {
            InitializeComponent();

            StackLayout.Spacing = 0;

            // Gives the extra-content area the same colour as the bottom bar.
            MoreContent.BackgroundColor = GetStylesheet().BottomBarColor;

            // Configures sub home page
            this.MoreBar.Stylesheet = GetStylesheet();
            // PageContent gets references to the bar, scroll view, this page and the extra-content
            // area.
            PageContent.MoreBar = this.MoreBar;
            PageContent.ScrollView = ScrollView;
            PageContent.RootPage = this;
            PageContent.MoreContent = MoreContent;

            HomeBackground.BackgroundColor = GetStylesheet().BackgroundColor;
			HomeBackground.Source = ImageSource.FromFile("background.png");

            // Device.OnPlatform's first argument is the iOS action, so the 20-unit top padding
            // applies on iOS only.
            Device.OnPlatform(
                () =>
                {
                    ScrollView.Padding = new Thickness(0, 20, 0, 0);
                });

            // Create the activity view
            _activityView = ActivityViewHelper.FormatActivityView(new ActivityView());
            _activityView.BackgroundColor = GetStylesheet().HomeActivityOverlayColor;
            _activityView.GetIndicator().Color = GetStylesheet().HomeActivityIndicatorColor;
            // Uses the same call as ShowActivityIndicator, with no completion callback.
            _activityView.PresentActivityViewInAbsoluteLayout(PageContent, null);

            // Any sender that publishes an IPagePresenter under PagePresenterSet replaces the
            // bar's presenter. MoreBar's user button needs this presenter before it can open the
            // login or profile page.
            MessagingCenter.Subscribe<Object, IPagePresenter>(this, Domain.Constants.PagePresenterSet, 
                (sender, pagePresenter) =>
                {
                    this.MoreBar.PagePresenter = pagePresenter;
                });
            
            // Also sets MoreBarMinimized, so the bar starts collapsed.
            HideAllContent();
        }

        /// <summary>
        /// Returns a new instance on every call; each one reads the shared serializer, so all
        /// instances give the same values. Subclasses can override to supply another stylesheet.
        /// </summary>
        protected virtual TemplateBottomBarStylesheet GetStylesheet()
        {
            return new TemplateBottomBarStylesheet();
        }

        /// <summary>
        /// Opacity stays 0 so that MakeContentVisible can fade from 0 to 1.
        /// </summary>
        protected override void PrepareContentToBeShown()
        {
            MoreBar.IsVisible = true;
            MoreBar.Opacity = 0;

            ScrollView.IsVisible = true;
            ScrollView.Opacity = 0;
        }

        protected override void HideAllContent()
        {
            // The MoreBar setter ignores this assignment if a reveal animation is still running.
            MoreBar.MoreBarMinimized = true;

            MoreBar.IsVisible = false;
            MoreBar.Opacity = 0;

            ScrollView.IsVisible = false;
            ScrollView.Opacity = 0;
        }

        /// <summary>
        /// The bar's fade is not awaited, so both fades run together; being async void, callers
        /// return before either finishes.
        /// </summary>
        protected async override void MakeContentVisible()
        {
            MoreBar.FadeTo(1.0, 250);

            await ScrollView.FadeTo(1.0, 250);
        }

        protected override bool UseUpperCaseText()
        {
            return GetStylesheet().UpperCaseHeaderTitleText;
        }
            
        protected override void HandleUserLogout()
        {
            // A null context falls through MoreBar.OnBindingContextChanged's UserAccount check, so
            // the bar keeps the name and badge it already shows.
            MoreBar.BindingContext = null;
        }

        protected override void HandleUserAccount(UserAccount userAccount)
        {
            // Triggers MoreBar.OnBindingContextChanged, which sets the user name and the "!"
            // badge.
            MoreBar.BindingContext = userAccount;
        }

        protected override void ShowActivityIndicator(Action onFinish)
        {
            _activityView.PresentActivityViewInAbsoluteLayout(PageContent, onFinish);
        }

        protected override void HideActivityIndicator(Action onFinish)
        {
            _activityView.DismissActivityView(onFinish);
        }

        /// <summary>
        /// Moves the StackLayout's top padding to barHeight and keeps left, right and bottom
        /// padding. When animated, padding goes linearly from the current value to barHeight over
        /// msecs with SinInOut easing. Example: from 0 to 64, the midpoint gives 32.
        /// </summary>
        public override void LayoutForNavigationBar(double barHeight, bool animate, double msecs)
        {
            App.LoggerService.WriteMessage("HomePage BarHeight: " + barHeight.ToString());
            double currentTopPadding = StackLayout.Padding.Top;
            if (animate)
            {
                // Skips the animation when the padding already equals the bar height.
                if (currentTopPadding != barHeight)
                {
                    Animation animation = new Animation(
                        time => StackLayout.Padding = new Thickness(StackLayout.Padding.Left, ((barHeight - currentTopPadding) * time) + currentTopPadding, StackLayout.Padding.Right, StackLayout.Padding.Bottom),
                        0, 
                        1, 
                        Easing.Linear);
                        
                    animation.Commit(
                        StackLayout, 
                        "home-padding", 
                        1000, 
                        (uint)msecs,
                        Easing.SinInOut,
                        (double d, bool b) => {});
                }
            } 
            else
            {
                if (currentTopPadding != barHeight)
                {
                    StackLayout.Padding = new Thickness(StackLayout.Padding.Left, barHeight, StackLayout.Padding.Right, StackLayout.Padding.Bottom);
                }
            }
            App.LoggerService.WriteMessage("HomePage Accomodating height: " + StackLayout.Padding.Top);
        }

        public override bool ShowsNavigationBar
        {
            get 
            {
                return GetStylesheet().ShowNavigationHeaderOnHome;
            }
        }

        /// <summary>
        /// Lazily builds the header logo once and returns the same Image on later reads.
        /// </summary>
        public override View CenterItem
        {
            get
            {
                if (_logo == null)
                {
                    _logo = new Image();
                    _logo.Source = ImageSource.FromFile("homeheaderimage.png");
                }
                return _logo;
            }
        }

        /// <summary>
        /// Always returns a colour, never null.
        /// </summary>
        public override Color? NavigationBarColor
        {
            get
            {
                return GetStylesheet().HomeNavigationBarColor;
            }
        }

        protected override void SetHomeFeaturesToDefault()
        {
            base.SetHomeFeaturesToDefault();

            // After the base defaults, the bar shows the localised login verb and no badge.
            this.MoreBar.SetName(ElteVan.Mobile.Localization.AppResources.LoginVerb);
            this.MoreBar.SetBadgeText(null);
        }

        /// <summary>
        /// This is the StackLayout whose top padding LayoutForNavigationBar adjusts.
        /// </summary>
        public override StackLayout ModuleContainer
        {
            get { return StackLayout; }
        }

        public Image GetAnimatedImage()
        {
            return AnimatedImage;   
        }

        public ScrollView GetScrollView()
        {
            return ScrollView;
        }
    }
}
