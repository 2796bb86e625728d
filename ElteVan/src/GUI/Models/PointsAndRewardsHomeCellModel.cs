using ElteVan.Mobile.Localization;
using Newtonsoft.Json;
using Xamarin.Forms;
using ElteVan.Domain;
using ElteVan.Domain.DTO.Business.V2;

namespace ElteVan.GUI.Models
{
    /// <summary>
    /// Points and rewards tile: opens the store; the second line shows the available points.
    /// </summary>
    [JsonConverter(typeof(StandardHomeCellModelConverter))]
    public class PointsAndRewardsHomeCellModel : HomeCellModel
    {
        public PointsAndRewardsHomeCellModel()
        {
            _featureDisplayName = AppResources.RewardsTitle;
            PrimaryText = _featureDisplayName;

            // Each received member summary refreshes the tile.
            MessagingCenter.Subscribe<object, RewardMember>(this, Constants.ReceivedRewardMember, (sender, member) => {
                SecondaryText = member.AvailablePoints + " " + AppResources.Points;
            });
        }

        public override string Icon
        {
            get
            {
                return "rewards.png";
            }
        }

        public override string TargetPage
        {
            get
            {
                return "StorePage";
            }
        }
    }
}
