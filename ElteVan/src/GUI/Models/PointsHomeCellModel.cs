using ElteVan.Mobile.Localization;
using Newtonsoft.Json;
using Xamarin.Forms;
using ElteVan.Domain;
using ElteVan.Domain.DTO.Business.V2;

namespace ElteVan.GUI.Models
{
    /// <summary>
    /// Point counter tile: the title is the available points, empty while signed out.
    /// </summary>
    [JsonConverter(typeof(StandardHomeCellModelConverter))]
    public class PointsHomeCellModel : HomeCellModel
    {
        public PointsHomeCellModel()
        {
            _featureDisplayName = AppResources.Points;
            SecondaryText = _featureDisplayName;

            // Each received member summary refreshes the tile.
            MessagingCenter.Subscribe<object, RewardMember>(this, Constants.ReceivedRewardMember, (sender, member) => {
                PrimaryText = member.AvailablePoints.ToString();
            });
        }

        public override string Icon
        {
            get
            {
                return "points.png";
            }
        }

        public override string TargetPage
        {
            get
            {
                return "ActivityPage";
            }
        }

        /// <summary>
        /// Signed out: no points, so the counter offers the login button.
        /// </summary>
        public override void RestoreDefaultLabel()
        {
            BadgeText = null;
            PrimaryText = null;
        }
    }
}
