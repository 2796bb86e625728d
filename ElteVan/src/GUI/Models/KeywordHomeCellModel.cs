/*
 * Keyword tile: it starts with the localized feature name as its title, shows keyword.png and
 * opens KeywordPage.
 */
using ElteVan.GUI.Contracts;
using Newtonsoft.Json;
using ElteVan.Mobile.Localization;
using ElteVan.Domain;

namespace ElteVan.GUI.Models
{
    [JsonConverter(typeof(StandardHomeCellModelConverter))]
    public class KeywordHomeCellModel : HomeCellModel
    {
        public KeywordHomeCellModel()
        {
            _featureDisplayName = AppResources.KeywordFeature;
            PrimaryText = _featureDisplayName;
        }

        public override string Icon
        {
            get
            {
                return "keyword.png";
            }
        }

        /// <summary>
        /// Clears only the badge; unlike the base, it leaves PrimaryText and SecondaryText
        /// unchanged.
        /// </summary>
        public override void RestoreDefaultLabel()
        {
            BadgeText = null;
        }

        public override string TargetPage
        {
            get
            {
                return "KeywordPage";
            }
        }
    }
}
