/*
 * Modal page that shows a web page from UrlString inside a WebViewWithControls. Navigate sets the
 * URL from a push action. The first OnAppearing, whether called by the platform or by
 * PageWasShown, replaces tokens in the URL and loads it. Colours come from a stylesheet that
 * subclasses can swap through GetStylesheet.
 */
using ElteVan.GUI.Contracts;
using ElteVan.GUI.Helpers;
using Xamarin.Forms;
using ElteVan.Domain.DTO.Business.V2;
using System.Threading.Tasks;

namespace ElteVan.Template.Feature.WebPage
{
    public partial class StandardWebModalPage : ContentPage, IWebPagePresenter, IModalPage, IPresentationStyle, IPushNavigationActionPage, IAuthPage
    {
        public StandardWebModalPage()
        {
            InitializeComponent();

            // GetStylesheet is virtual and called from the constructor, so an override runs before
            // any subclass constructor body and cannot depend on fields set there.
            var stylesheet = GetStylesheet();

            BackgroundColor = stylesheet.BackgroundColor;
            WebViewBackingColor = stylesheet.BackgroundColor;
        }

        protected virtual TemplateFeatureWebPageStylesheet GetStylesheet()
        {
            return new TemplateFeatureWebPageStylesheet();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The page loads only while Source is null, so repeated OnAppearing calls keep the
            // current page instead of reloading it, and UrlString must be set before the first
            // call.
            if (WebViewWithControls.WebView.Source == null)
            {
                var url = UrlHelper.ReplaceTokensInUrl(UrlString);
                App.LoggerService.WriteMessage(UrlString);
                WebViewWithControls.WebView.Source = url;
            }
        }

        public string UrlString { get; set; }

        public Color WebViewBackingColor { get; set; }

        #region IModalPage Implementation
        public PresentationStyle PreferredPresentationStyle { get { return PresentationStyle.Modal; } }
        public View ModalContent { get { return WebViewWithControls; } }
        public IModalPresenter PresentingPage { get; set; }
        public bool ShouldPresent(IModalPresenter presenter) { return true; }
        public async Task<bool> ShouldDismiss(IModalPresenter presenter) { return true; }
        public bool ShowCloseButton { get { return true; } }
        public void PageWillBeShown()
        {
            App.LoggerService.WriteMessage("STANDARD WEB MODALPAGE: PageWillBeShown()");
        }

        public void PageWasShown()
        {
            App.LoggerService.WriteMessage("STANDARD WEB MODALPAGE: PageWasShown()");

            // This is not getting called in the modal page case,
            // so we'll manually call onappearing.
            OnAppearing();
        }

        public void PageWillBeHidden()
        {
            App.LoggerService.WriteMessage("STANDARD WEB MODALPAGE: PageWillBeHidden()");
        }

        public void PageWasHidden()
        {
            App.LoggerService.WriteMessage("STANDARD WEB MODALPAGE: PageWasHidden()");
        }
        #endregion

        #region IPushNavigationActionPage Implementation
        public void Navigate(PushNavigationAction navAction)
        {
            // Only stores the identifier; the page loads it on the next OnAppearing, and only if
            // no source is set yet.
            UrlString = navAction.Identifier;
        }
        #endregion

        #region IAuthPage Implementation
        /// <summary>
        /// Evaluated on each read from the current UrlString, so the answer changes if Navigate is
        /// called again.
        /// </summary>
        public bool PageRequiresAuth { get { return UrlHelper.UrlRequiresAuthedUser(UrlString); } }
        #endregion
    }
}
