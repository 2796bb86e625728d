/*
 * Draws the home page's bottom bar: a user button on the left, a reveal button on the right and a
 * separator line along the bottom. The MoreBarMinimized setter runs the expand and collapse
 * animation, rotating the reveal button and fading the separator. It lets the bound HomeListLayout
 * add its own animation and supply a callback to run when the animation ends. The user button
 * resolves the account service on each tap and, through PagePresenter, opens the profile editor or
 * the login page. So PagePresenter must be set before the first tap. The Stylesheet setter copies
 * fonts, colours and height onto child views, and LayoutChildren places the children by absolute
 * bounds from its margin and image size.
 */
using System;
using Autofac;
using ElteVan.Domain.DTO.User.V2;
using ElteVan.Domain.Services.Contracts.V2;
using ElteVan.GUI;
using ElteVan.GUI.Contracts;
using Xamarin.Forms;
using ElteVan.GUI.Views;

namespace ElteVan.Template.BottomBar
{
    public partial class MoreBar : ContentView, IPagePresenterConsumer
    {
        /// <summary>
        /// Starts true in the constructor, so the bar begins collapsed.
        /// </summary>
        bool _moreBarMinimized;
        /// <summary>
        /// Category string for every analytics event sent from this bar.
        /// </summary>
        public static readonly string TrackingCategory = "Homepage";
        public static readonly uint AnimationDurationMsec = 250;
        /// <summary>
        /// Used both as the user button stack's spacing and in LayoutChildren's width calculation.
        /// </summary>
        public static readonly double BarSpacing = 10;
        /// <summary>
        /// Separator opacity when fully expanded; the animation scales between 0 and this value.
        /// </summary>
        public static readonly double SeparatorOpacity = 0.1;
        /// <summary>
        /// Null until Stylesheet is set; SetName and LayoutChildren fall back to plain values while
        /// it is null.
        /// </summary>
        TemplateBottomBarStylesheet _stylesheet;

        public MoreBar() : base()
        {
            InitializeComponent();

            _moreBarMinimized = true;

            UserButtonStack.Spacing = MoreBar.BarSpacing;
            RevealButtonImage.StandardImageSource = ImageSource.FromFile("moredots.png");
            UserButtonImage.GetStateImage().StandardImageSource = ImageSource.FromFile("user.png");

            RevealButton.ClickedHandler = () => 
            {
                App.Tracker.RecordEvent(TrackingCategory, GUI.Models.AnalyticsActions.Tapped, "RevealButton", 0.0f);
                this.ToggleExpansion(this, null); 
            };

            // Signed-in users go to the profile editor; everyone else goes to the login page.
            UserButton.ClickedHandler = () =>
            {
                IUserAccountServiceV2 userAccountService = App.Container.Resolve<IUserAccountServiceV2>();
                if (userAccountService.UserHasCredentials())
                {
                    // Edit your profile
                    App.Tracker.RecordEvent(TrackingCategory, GUI.Models.AnalyticsActions.Tapped, "EditProfileButton", 0.0f);
                    // A view that is missing or does not implement IPresentationStyle becomes
                    // null, and the tap does nothing.
                    IPresentationStyle editProfilePage = ViewFactory.GetViewWithType("EditProfilePage") as IPresentationStyle;
                    if (editProfilePage != null)
                    {
                        this.PagePresenter.PresentPage(editProfilePage);
                    }
                }
                else 
                {
                    // go to login page
                    IPresentationStyle loginPage = ViewFactory.GetViewWithType("LoginPage") as IPresentationStyle;
                    if (loginPage != null)
                    {
                        // Sends the logout message only when a login page was obtained, before
                        // presenting it.
                        MessagingCenter.Send<Object>(this, Domain.Constants.LogoutMessage);
                        this.PagePresenter.PresentPage(loginPage);
                    }
                }
            };

            UserButton.BadgeText = null;
            UserButtonImage.CenterBadgeOnCorner = true;
        }
            
        public bool MoreBarMinimized
        {
            get { return _moreBarMinimized; }
            set
            {
                // A set that arrives while the previous toggle animation runs is dropped, and the
                // field keeps its old value.
                if (this.AnimationIsRunning("reveal-button-rotation")) 
                    return;

                _moreBarMinimized = value;

                Animation animation = new Animation();

                // Expanding: as t goes 0→1, rotation goes 0→90 and opacity goes 0→0.1. At t=0.5
                // they are 45° and 0.05.
                if (!_moreBarMinimized)
                {
                    animation.Add(
                        0,
                        1,
                        new Animation(
                            t => 
                            {
                                RevealButton.Rotation = t * 90; 
                                Separator.Opacity = t * MoreBar.SeparatorOpacity;
                            }, 
                            0, 
                            1, 
                            Easing.Linear));
                } 
                else
                {   
                    // Collapsing mirrors this: rotation goes 90→0 and opacity goes 0.1→0. Setting
                    // an unchanged value replays it from the 90° start.
                    animation.Add(
                        0,
                        1,
                        new Animation(
                            t => 
                            {
                                RevealButton.Rotation = 90 * (1 - t);
                                Separator.Opacity = (1 - t) * MoreBar.SeparatorOpacity;
                            }, 
                            0, 
                            1, 
                            Easing.Linear));
                }

                // The layout receives the parent animation, so it can attach its own children. The
                // action it returns runs when the commit finishes.
                Action completionHandler = null;
                if (HomeListLayout != null)
                {
                    completionHandler = HomeListLayout.AnimateMoreBarLayout(animation);
                }

                // Runs for 250 ms under SinInOut easing. The handle name is what the
                // running-animation check above looks for.
                animation.Commit(
                    this,
                    "reveal-button-rotation",
                    rate: 1000,
                    length: AnimationDurationMsec,
                    easing: Easing.SinInOut,
                    finished: (time, success) => {
                        if (completionHandler != null)
                        {
                            completionHandler();
                        }
                    });
            }
        }

        /// <summary>
        /// Bindable one-way property with a null default; the setter above only calls the layout
        /// when this is bound.
        /// </summary>
        public static readonly BindableProperty HomeListLayoutProperty =
            BindableProperty.Create(
            "HomeListLayout", 
            typeof(IMoreBarLayout),
            typeof(MoreBar),
            null,
            BindingMode.OneWay);
       
        public TemplateBottomBarStylesheet Stylesheet
        {
            get { return _stylesheet; }
            // Values are copied once at assignment, so later stylesheet changes appear only after
            // another set. Assigning null leaves the previous styling in place.
            set
            {
                _stylesheet = value;
                if (_stylesheet != null)
                {
                    HeightRequest = _stylesheet.BottomBarHeight;

                    UserLabel.FontAttributes = _stylesheet.BottomBarFontAttribute;

                    UserButtonImage.GetBadge().GetLabel().FontFamily = _stylesheet.BottomBarBadgeFont;
                    UserButtonImage.GetBadge().GetLabel().FontAttributes = _stylesheet.BottomBarBadgeFontAttribute;
                    UserButtonImage.GetBadge().GetLabel().FontSize = _stylesheet.BottomBarBadgeFontSize;
                    UserButtonImage.GetBadge().BadgeColor = _stylesheet.BottomBarBadgeColor;

                    BackgroundColor = _stylesheet.BottomBarColor;
                    UserLabel.FontSize = _stylesheet.BottomBarFontSize;
                    UserLabel.FontFamily = _stylesheet.BottomBarFont;
                    UserLabel.StandardColor = _stylesheet.BottomBarFontColor;
                    UserLabel.DepressedColor = _stylesheet.BottomBarFontDepressedColor;
                }

            }
        }

        public IMoreBarLayout HomeListLayout
        {
            get { return (IMoreBarLayout)GetValue(MoreBar.HomeListLayoutProperty); }
            set { SetValue(MoreBar.HomeListLayoutProperty, value); }
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Only a UserAccount context updates the label and badge; any other value, including
            // null, leaves them unchanged.
            UserAccount userAccount = BindingContext as UserAccount;
            if (userAccount != null)
            {
                this.SetName(userAccount.GetUserName(false));
                // The badge is cleared only when the email is verified and the validations pass;
                // otherwise it shows "!".
                if (userAccount.IsEmailVerified && userAccount.RunValidations(true))
                {
                    UserButtonImage.BadgeText = null;
                }
                else
                {
                    UserButtonImage.BadgeText = "!";
                }
            }
        }

        public void SetName(string name)
        {
            if (this.Stylesheet != null)
            {
                // Upper-cases only when the stylesheet asks for it; a null name throws in that
                // case.
                UserLabel.Text = this.Stylesheet.UpperCaseHeaderTitleText ? name.ToUpper() : name;
            }
            else
            {
                UserLabel.Text = name;
            }
        }

        public void SetBadgeText(string text)
        {
            UserButtonImage.BadgeText = text;
        }

        /// <summary>
        /// Has an event-handler signature, but RevealButton also calls it directly with null
        /// arguments.
        /// </summary>
        public void ToggleExpansion(object sender, EventArgs evt)
        {
            MoreBarMinimized = !MoreBarMinimized;
        }

        /// <summary>
        /// The state check matters because the setter replays the animation even for an unchanged
        /// value.
        /// </summary>
        public void Expand()
        {
            if (MoreBarMinimized)
                MoreBarMinimized = false;
        }

        public void Minimize()
        {
            if (!MoreBarMinimized)
                MoreBarMinimized = true;
        }

        /// <summary>
        /// Worked example: width 375, height 50, margin (20,10,20,10), image 20. innerHeight is 30,
        /// and label space is 375−20−20−20−30=285. A 300-wide label is capped at 285, so the button
        /// width is 285+20+10=315 at y=(30−20)/2+10=15. The reveal button is a 30×30 square at
        /// x=345, y=10. Without a stylesheet the margin is 0 and the image is 20.
        /// </summary>
        protected override void LayoutChildren(double x, double y, double width, double height)
        {
            base.LayoutChildren(x, y, width, height);

            Thickness margin = new Thickness(0);
            double userImageSize = 20;
            if (Stylesheet != null)
            {
                margin = Stylesheet.BottomBarMargin;
                userImageSize = Stylesheet.BottomBarUserImageSize;
            }

            double innerHeight = height - margin.Top - margin.Bottom;
            // Width left for the name: minus left margin, two bar spacings, the icon, and the
            // square reveal button that is innerHeight wide.
            double bottombarUserRequestSpace = width - margin.Left - (MoreBar.BarSpacing * 2) - userImageSize - innerHeight;

            var request = UserLabel.Measure(bottombarUserRequestSpace, innerHeight);
            double bottomBarUserLabelWidth = request.Request.Width > bottombarUserRequestSpace ? bottombarUserRequestSpace : request.Request.Width;

            UserButtonImage.WidthRequest = userImageSize;
            UserButtonImage.MinimumWidthRequest = userImageSize;
            UserButtonImage.HeightRequest = userImageSize;
            UserButtonImage.MinimumHeightRequest = userImageSize;
            // UserButtonStack.Spacing equals BarSpacing, set in the constructor.
            UserButton.WidthRequest = bottomBarUserLabelWidth + userImageSize + UserButtonStack.Spacing;
            UserButton.HeightRequest = userImageSize;

            double xPos = margin.Left;
            double yPos = (innerHeight - UserButton.HeightRequest) / 2 + margin.Top;
            AbsoluteLayout.SetLayoutBounds(UserButton, new Rectangle(xPos, yPos, UserButton.WidthRequest, userImageSize));

            xPos = width - innerHeight;
            yPos = margin.Top;
            AbsoluteLayout.SetLayoutBounds(RevealButton, new Rectangle(xPos, yPos, innerHeight, innerHeight));

            xPos = 0;
            yPos = height - Separator.HeightRequest;
            AbsoluteLayout.SetLayoutBounds(Separator, new Rectangle(xPos, yPos, width, Separator.HeightRequest));
        }

        /// <summary>
        /// Null until assigned; HomePageList sets it when a PagePresenterSet message arrives.
        /// </summary>
        public IPagePresenter PagePresenter { get; set; }
    }
}
