using ElteVan.Mobile.Localization;
using Newtonsoft.Json;
using Xamarin.Forms;
using ElteVan.Domain;
using ElteVan.Domain.DTO.Business.V2;

namespace ElteVan.GUI.Models
{
    /// <summary>
    /// Locations tile: opens the locations page; the second line names the closest location.
    /// </summary>
    [JsonConverter(typeof(StandardHomeCellModelConverter))]
    public class LocationHomeCellModel : HomeCellModel
    {
        public LocationHomeCellModel()
        {
            _featureDisplayName = AppResources.Locations;
            PrimaryText = _featureDisplayName;

            // Each received member summary refreshes the tile.
            MessagingCenter.Subscribe<object, RewardMember>(this, Constants.ReceivedRewardMember, (sender, member) => {
                SecondaryText = member.ClosestLocation == null ? null : member.ClosestLocation.Name;
            });
        }

        public override string Icon
        {
            get
            {
                return "locations.png";
            }
        }

        public override string TargetPage
        {
            get
            {
                return "LocationPage";
            }
        }
    }
}
