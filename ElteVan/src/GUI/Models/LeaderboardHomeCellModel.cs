/*
 * Leaderboard tile: it starts with the localized leaderboard title, shows trophy.png and opens
 * LeaderboardPage. Because it inherits the base RestoreDefaultLabel, a reset clears the badge and
 * second line and restores the title.
 */
using ElteVan.Mobile.Localization;
using ElteVan.GUI.Contracts;
using Newtonsoft.Json;
using ElteVan.Domain;

namespace ElteVan.GUI.Models
{
    [JsonConverter(typeof(StandardHomeCellModelConverter))]
    public class LeaderboardHomeCellModel : HomeCellModel
    {
        public LeaderboardHomeCellModel()
        {
            _featureDisplayName = AppResources.Leaderboard;
            PrimaryText = _featureDisplayName;
        }

        public override string Icon
        {
            get
            {
                return "trophy.png";
            }
        }

        public override string TargetPage
        {
            get
            {
                return "LeaderboardPage";
            }
        }
    }
}
