/*
 * Activity tile: it starts with the localized feature name as its title, shows
 * recentactivityhome.png and opens the page keyed ActivityPage. Because it inherits the base
 * RestoreDefaultLabel, a reset puts the feature name back as its title.
 */
using ElteVan.Mobile.Localization;
using ElteVan.GUI.Contracts;
using Newtonsoft.Json;
using ElteVan.Domain;

namespace ElteVan.GUI.Models
{
    [JsonConverter(typeof(StandardHomeCellModelConverter))]
    public class ActivityHomeCellModel : HomeCellModel
    {
        public ActivityHomeCellModel()
        {
            _featureDisplayName = AppResources.ActivityFeature;
            PrimaryText = _featureDisplayName;
        }

        public override string Icon
        {
            get
            {
                return "recentactivityhome.png";
            }
        }

        public override string TargetPage
        {
            get
            {
                return "ActivityPage";
            }
        }
    }
}
