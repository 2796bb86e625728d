/*
 * Home screen tile whose title is the localized MoreInfo text, with web.png as icon and WebPage as
 * its target page; it listens for no member updates, so nothing here changes its label after
 * construction.
 */
using ElteVan.Mobile.Localization;
using Newtonsoft.Json;

namespace ElteVan.GUI.Models
{
    /// <summary>
    /// Web page tile: opens the web page.
    /// </summary>
    [JsonConverter(typeof(StandardHomeCellModelConverter))]
    public class WebViewHomeCellModel : HomeCellModel
    {
        public WebViewHomeCellModel()
        {
            _featureDisplayName = AppResources.MoreInfo;
            PrimaryText = _featureDisplayName;
        }

        public override string Icon
        {
            get
            {
                return "web.png";
            }
        }

        public override string TargetPage
        {
            get
            {
                return "WebPage";
            }
        }
    }
}
