/*
 * Tutorial tile: it starts with the localized tutorial title, shows tutorial.png and opens
 * TutorialPage.
 */
using ElteVan.Mobile.Localization;
using ElteVan.GUI.Contracts;
using Newtonsoft.Json;
using ElteVan.Domain;

namespace ElteVan.GUI.Models
{
    [JsonConverter(typeof(StandardHomeCellModelConverter))]
    public class TutorialHomeCellModel : HomeCellModel
    {
        public TutorialHomeCellModel()
        {
            _featureDisplayName = AppResources.Tutorial;
            PrimaryText = _featureDisplayName;
        }

        public override string Icon
        {
            get
            {
                return "tutorial.png";
            }
        }

        /// <summary>
        /// Unlike the base, this clears only the badge and leaves PrimaryText and SecondaryText
        /// untouched, so a reset does not restore the title.
        /// </summary>
        public override void RestoreDefaultLabel()
        {
            BadgeText = null;
        }

        public override string TargetPage
        {
            get
            {
                return "TutorialPage";
            }
        }
    }
}
