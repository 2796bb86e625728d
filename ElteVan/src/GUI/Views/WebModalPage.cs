/*
 * Hosts a hybrid web view in a modal page, keeping it transparent behind an activity indicator
 * until loading finishes and then fading it in. Script in the page can call three registered
 * callbacks: one shows a native alert built from JSON, and the others show or hide the indicator.
 * Each callback moves to the main thread before touching the UI. The URL is stored in UrlString
 * and only passed to the web view when the page appears, which PageWasShown triggers again. The
 * remaining members give the modal presenter fixed answers that subclasses may override.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ElteVan.GUI.Contracts;
using Xamarin.Forms;
using ElteVan.Mobile.Localization;
using ElteVan.GUI.Helpers;
using Newtonsoft.Json;

namespace ElteVan.GUI.Views
{
    public partial class WebModalPage : ContentPage, IModalPage, IPresentationStyle, IWebPagePresenter, IPagePresenterConsumer, IPageAppearing
    {
        /// <summary>
        /// Created and formatted on first access, so the constructor and every callback share one
        /// indicator.
        /// </summary>
        protected ActivityView ActivityView
        {
            get
            {
                if (_activityView == null)
                {
                    _activityView = _activityView = ActivityViewHelper.FormatActivityView(new ActivityView());
                }
                return _activityView;
            }
        }

        private ActivityView _activityView;

        public WebModalPage()
        {
            InitializeComponent();

            WebViewBackingColor = AppStylesheet.ColorFromKey ("DefaultBackgroundColor");
            // Starts at zero opacity so a half-loaded page stays hidden; LoadFinished fades it in
            // over 250 ms.
            WebView.Opacity = 0;

            // Shown at once, so the indicator covers the first load until LoadFinished dismisses
            // it.
            ActivityView.PresentActivityViewInAbsoluteLayout (Container);

            WebView.LoadFinished += (sender, e) => {
                Device.BeginInvokeOnMainThread (() => {
                    App.LoggerService.WriteMessage ("*** WebModalPage Load Finished ***");

                    ActivityView.DismissActivityView ();
                    WebView.FadeTo (1, 250, Easing.Linear);

                });
            };

            WebView.RegisterCallback ("ShowAlert", (str) => {
                Device.BeginInvokeOnMainThread(() => {
                    App.LoggerService.WriteMessage (str);
                    // Expects a flat JSON object of string values, such as
                    // {"title":"Saved","body":"Done"}.
                    var dict = JsonConvert.DeserializeObject<Dictionary<string, string>> (str);
                    string title = null;
                    string body = null;
                    string buttonLabel = null;

                    // Without a non-empty title nothing is shown. Body may stay null, and a
                    // missing buttonLabel falls back to the localized Close text.
                    if (dict.TryGetValue ("title", out title) && title.Length > 0) {
                        dict.TryGetValue ("body", out body);
                        if (!dict.TryGetValue ("buttonLabel", out buttonLabel)) {
                            buttonLabel = AppResources.Close;
                        }

                        App.AlertPresenter.DisplayAlert(title, body, buttonLabel);
                    }
                });
            });
            WebView.RegisterCallback ("ShowActivityIndicator", (str) => {
                Device.BeginInvokeOnMainThread(() => {
                    ActivityView.PresentActivityViewInAbsoluteLayout (Container);
                });
            });
            WebView.RegisterCallback ("DismissActivityIndicator", (str) => {
                Device.BeginInvokeOnMainThread(() => {
                    ActivityView.DismissActivityView();
                });
            });
        }

        protected AbsoluteLayout GetContainer () {
            return Container;
        }

        protected HybridWebViewCustom GetWebView () {
            return WebView;
        }

        protected ActivityView GetActivityView () {
            return ActivityView;
        }

        /// <summary>
        /// The base version only logs the URL; subclasses override it to act on the URL.
        /// </summary>
        protected virtual void HandleNonStandardUrl (string url) {
            App.LoggerService.WriteMessage ("HandleNonStandardUrl: " + url);
        }

        public static Dictionary<string, string> ParametersFromUrlString (string url) {
            var dict = new Dictionary<string, string> ();
            var uriObj = new Uri (url);
            var queryParts = uriObj.Query.Split (new string [] { "?" }, StringSplitOptions.RemoveEmptyEntries);

            if (queryParts.Length == 1) {
                var keyValues = queryParts [0].Split (new string [] { "&" }, StringSplitOptions.RemoveEmptyEntries);
                foreach (var pair in keyValues) {
                    var pairParts = pair.Split (new string [] { "=" }, StringSplitOptions.RemoveEmptyEntries);
                    if (pairParts.Length == 2) {
                        dict [pairParts [0]] = pairParts [1];
                    }
                }
            }
            return dict;
        }

        protected override void OnAppearing ()
        {
            base.OnAppearing ();
            // UrlString must hold an absolute URL by now, because the Uri is rebuilt from it each
            // time the page appears.
            WebView.Uri = new Uri (UrlString);
        }

        public string UrlString {
            get { return _urlString; }
            set {
                // Null and unchanged values are ignored. A new value reaches the web view only on
                // the next OnAppearing.
                if (value != null && value != _urlString) {
                    App.LoggerService.WriteMessage ("SETTING URL: " + value);
                    _urlString = value;
                }
            }
        }
        private string _urlString;

        /// <summary>
        /// Reads and writes the colour stored on the web view control itself.
        /// </summary>
        public Color WebViewBackingColor {
            get { return WebView.WebViewBackingColor; }
            set { WebView.WebViewBackingColor = value; }
        }

        /// <summary>
        /// The presenter receives the whole layout, with both the web view and the indicator inside
        /// it.
        /// </summary>
        public View ModalContent {
            get {
                return Container;
            }
        }

        public virtual bool ShowCloseButton {
            get {
                return true;
            }
        }

        public IModalPresenter PresentingPage { get; set; }

        public virtual bool ShouldPresent (IModalPresenter presenter) {
            return true;
        }

        /// <summary>
        /// Allows dismissal by default; an override can await a check before closing.
        /// </summary>
        public virtual async Task<bool> ShouldDismiss (IModalPresenter presenter) {
            return true;
        }

        public virtual void PageWillBeShown()
        {
            App.LoggerService.WriteMessage ("WEBVIEW PageWillBeShown");
        }

        public virtual void PageWasShown()
        {
            App.LoggerService.WriteMessage ("WEBVIEW PageWasShown");
            // not sure why, but this saves the day when it comes to making webview visible on iOS if using DependencyService to bring up view controllers
            // (little flicker before activity indicator shows)
            Device.BeginInvokeOnMainThread (() => {OnAppearing();});
        }

        public virtual void PageWillBeHidden()
        {
            App.LoggerService.WriteMessage ("WEBVIEW PageWillBeHidden");
        }

        public virtual void PageWasHidden()
        {
            App.LoggerService.WriteMessage ("WEBVIEW PageWasHidden");

        }

        public PresentationStyle PreferredPresentationStyle {
            get {
                return PresentationStyle.Modal;
            }
        }

        public IPagePresenter PagePresenter { get; set;}
    }

    /// <summary>
    /// Plain holder pairing a numeric error code with its message.
    /// </summary>
    public class WebError
    {
        public WebError()
        {
        }

        public int ErrorCode
        {
            get;
            set;
        }

        public string ErrorMessage
        {
            get;
            set;
        }
    }
}
