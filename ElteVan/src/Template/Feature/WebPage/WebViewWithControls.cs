/*
 * Layers a WebView over a bottom control bar that holds a back button and an open-in-browser
 * button, all created lazily on first access. After each completed navigation, it fades the back
 * button according to the history. When ShouldShowControlBar disagrees with the current bar state,
 * it animates the web view and the bar into their new positions. The finished animation flips
 * _controlBarVisible and forces a layout, and LayoutChildren then places both children from that
 * flag, so the flag must change only once the positions it implies are reached.
 */
using System;
using ElteVan.GUI.Contracts;
using ElteVan.GUI.Helpers;
using ElteVan.GUI.Views;
using Xamarin.Forms;

namespace ElteVan.Template.Feature.WebPage
{
    public class WebViewWithControls : AbsoluteLayout
    {
        /// <summary>
        /// Set by the activity view's callback after the first navigation; once it is true, later
        /// navigations show no spinner.
        /// </summary>
        private bool _hasLoaded;
        /// <summary>
        /// Tracks the bar state that LayoutChildren uses; it starts false, so the bar sits hidden
        /// below the bottom edge until a navigation shows it.
        /// </summary>
        private bool _controlBarVisible;
        private ActivityView _activityView;
        private WebView _webView;
        private StackLayout _controlsContainer;
        private BadgedStateButton _backButton;
        private BadgedStateButton _browserButton;

        /// <summary>
        /// Public and static: every instance reads it for layout and animation, and the buttons
        /// read it when they are first created.
        /// </summary>
        public static double ControlBarHeight = 41;

        public WebViewWithControls()
        {
            // Setting these properties touches BackButton and BrowserButton, which creates both
            // buttons before ControlsContainer puts them in the bar.
            ShowBackButton = true;
            ShowBrowserButton = false;
            Children.Add(WebView);
            Children.Add(ControlsContainer);
        }

        public bool ShowBrowserButton
        {
            get { return BrowserButton.IsVisible; }
            set { BrowserButton.IsVisible = value; }
        }

        public bool ShowBackButton
        {
            get { return BackButton.IsVisible; }
            set { BackButton.IsVisible = value; }
        }

        #region Subviews

        private ActivityView ActivityView
        {
            get
            {
                if (_activityView == null)
                {
                    _activityView = new ActivityView().FormatActivityView();
                }
                return _activityView;
            }
        }

        public WebView WebView
        {
            get
            {
                if (_webView == null)
                {
                    _webView = new WebView();

                    // The handlers are subscribed inside the lazy getter, so they are attached
                    // once, to the single WebView instance.
                    WebView.Navigating += (sender, e) =>
                    {
                        if (_hasLoaded == false)
                        {
                            ActivityView.PresentActivityViewInAbsoluteLayout(this, () =>
                            {
                                _hasLoaded = true;
                            });
                        }
                    };

                    WebView.Navigated += (s, e) =>
                    {
                        ActivityView.DismissActivityView();
                        App.LoggerService.WriteMessage(WebView.CanGoBack ? "CAN GO BACK" : "NO WHERE TO GO");
                        // The button fade and the bar animation change views, so they run on the
                        // main thread.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            if (WebView.CanGoBack)
                            {
                                // Full opacity when there is history and 0.25 otherwise; the
                                // button stays tappable either way.
                                BackButton.FadeTo(1);
                            }
                            else
                            {
                                BackButton.FadeTo(0.25);
                            }


                            // Animates only when the wanted state differs from the current one, so
                            // repeated navigations with the same history do nothing.
                            if (_controlBarVisible != ShouldShowControlBar())
                            {
                                Animation animation = null;

                                if (_controlBarVisible)
                                {
                                    // Hides the bar: with a Height of 600, at time 0 the web view
                                    // is 559 high and the bar starts at 559; at time 1 the web
                                    // view is 600 high and the bar sits at 600, just off the
                                    // bottom.
                                    animation = new Animation(time =>
                                    {
                                        WebView.Layout(new Rectangle(0, 0, Width, Height - (1 - time) * ControlBarHeight));
                                        ControlsContainer.Layout(new Rectangle(0, Height - (1 - time) * ControlBarHeight, Width, ControlBarHeight));
                                    }, 0, 1);
                                }
                                else
                                {
                                    // Shows the bar by the reverse path: the web view shrinks by
                                    // time * 41 while the bar rises into the freed strip.
                                    animation = new Animation(time =>
                                    {
                                        WebView.Layout(new Rectangle(0, 0, Width, Height - time * ControlBarHeight));
                                        ControlsContainer.Layout(new Rectangle(0, Height - time * ControlBarHeight, Width, ControlBarHeight));
                                    }, 0, 1);
                                }
                                // Runs for 250 ms, then flips the flag and forces a layout, so
                                // LayoutChildren sets bounds that match where the animation ended.
                                animation.Commit(this, "ControlAnimation", rate: 1000, length: 250, easing: Easing.SinInOut, finished: (time, success) =>
                                {
                                    _controlBarVisible = !_controlBarVisible;
                                    ForceLayout();
                                });
                            }
                        });
                    };
                }

                return _webView;
            }
        }

        private StackLayout ControlsContainer
        {
            get
            {
                if (_controlsContainer == null)
                {
                    var stylesheet = new TemplateFeatureWebPageStylesheet();
                    _controlsContainer = new StackLayout()
                    {
                        Spacing = 0,
                        Orientation = StackOrientation.Vertical,
                        HeightRequest = ControlBarHeight,
                        BackgroundColor = stylesheet.ContentBarColor,
                        Children = {
                            new BoxView()
                            {
                                // A 1-unit separator sits on top; the buttons are ControlBarHeight
                                // - 1 high, so the separator plus the buttons fill the bar
                                // exactly, 1 + 40 = 41 by default.
                                BackgroundColor = AppStylesheet.SeparatorColor,
                                HeightRequest = 1,
                            },
                            new StackLayout()
                            {
                                Orientation = StackOrientation.Horizontal,
                                VerticalOptions = LayoutOptions.CenterAndExpand,
                                Spacing = 0,
                                Children = {
                                    BackButton,
                                    new BoxView()
                                    {
                                        BackgroundColor = Color.Transparent,
                                        HorizontalOptions = LayoutOptions.FillAndExpand,
                                        VerticalOptions = LayoutOptions.FillAndExpand,
                                    },
                                    BrowserButton
                                }
                            }
                        }
                    };
                }

                return _controlsContainer;
            }
        }

        private BadgedStateButton BackButton
        {
            get
            {
                if (_backButton == null)
                {
                    _backButton = new BadgedStateButton();
                    _backButton.DepressedBackgroundColor = Color.Transparent;
                    _backButton.DisabledBackgroundColor = Color.Transparent;
                    _backButton.WidthRequest = ControlBarHeight - 1;
                    _backButton.HeightRequest = ControlBarHeight - 1;
                    _backButton.GetBadge().IsVisible = false;
                    _backButton.ContentView = new StateImage()
                    {
                        StandardImageSource = ImageSource.FromFile("webback.png")
                    };

                    _backButton.ClickedHandler = () =>
                    {
                        // Guarded because the button stays visible and tappable when there is no
                        // history.
                        if (WebView.CanGoBack)
                        {
                            WebView.GoBack();
                        }
                    };
                }

                return _backButton;
            }
        }

        private BadgedStateButton BrowserButton
        {
            get
            {
                if (_browserButton == null)
                {
                    _browserButton = new BadgedStateButton();
                    _browserButton.DepressedBackgroundColor = Color.Transparent;
                    _browserButton.WidthRequest = ControlBarHeight - 1;
                    _browserButton.HeightRequest = ControlBarHeight - 1;
                    _browserButton.GetBadge().IsVisible = false;
                    _browserButton.ContentView = new StateImage()
                    {
                        StandardImageSource = ImageSource.FromFile("browser.png")
                    };

                    _browserButton.ClickedHandler = () =>
                    {
                        // Only URL sources can be opened externally; with an HTML string source,
                        // the tap does nothing.
                        var source = (WebView.Source as UrlWebViewSource);

                        if (source != null)
                        {
                            Device.OpenUri(new Uri(source.Url));
                        }
                    };
                }

                return _browserButton;
            }
        }

        #endregion

        /// <summary>
        /// A visible browser button always needs the bar; the back button alone needs it only when
        /// there is history to go back to.
        /// </summary>
        public bool ShouldShowControlBar()
        {
            if (ShowBrowserButton) { return true; }
            if (WebView.CanGoBack && ShowBackButton) { return true; }
            return false;
        }

        #region Layout

        protected override void LayoutChildren(double x, double y, double width, double height)
        {
            // The base layout runs first, then bounds are set from the flag; when the bar is
            // hidden it is placed at y = height, just outside the visible area, keeping its full
            // height ready for the show animation.
            base.LayoutChildren(x, y, width, height);

            if (_controlBarVisible)
            {
                AbsoluteLayout.SetLayoutBounds(WebView, new Rectangle(0, 0, width, height - ControlBarHeight));
                AbsoluteLayout.SetLayoutBounds(ControlsContainer, new Rectangle(0, height - ControlBarHeight, width, ControlBarHeight));
            }
            else
            {
                AbsoluteLayout.SetLayoutBounds(WebView, new Rectangle(0, 0, width, height));
                AbsoluteLayout.SetLayoutBounds(ControlsContainer, new Rectangle(0, height, width, ControlBarHeight));
            }
        }

        #endregion
    }
}
