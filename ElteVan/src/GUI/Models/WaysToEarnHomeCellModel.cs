/*
 * Home screen tile with a fixed label: the localized ways-to-earn text is both the feature name
 * and the title, with waystoearn.png as icon and WaysToEarnPage as its target. It subscribes to no
 * messages, so nothing here updates its text.
 */
using ElteVan.Mobile.Localization;
using Newtonsoft.Json;

namespace ElteVan.GUI.Models
{
    /// <summary>
    /// Ways to earn tile: opens the ways-to-earn page.
    /// </summary>
    [JsonConverter(typeof(StandardHomeCellModelConverter))]
    public class WaysToEarnHomeCellModel : HomeCellModel
    {
        public WaysToEarnHomeCellModel()
        {
            _featureDisplayName = AppResources.WaysToEarnPoints;
            PrimaryText = _featureDisplayName;
        }

        public override string Icon
        {
            get
            {
                return "waystoearn.png";
            }
        }

        public override string TargetPage
        {
            get
            {
                return "WaysToEarnPage";
            }
        }
    }
}
