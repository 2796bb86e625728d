using ElteVan.Mobile.Localization;
using Newtonsoft.Json;
using Xamarin.Forms;
using ElteVan.Domain;
using ElteVan.Domain.DTO.Business.V2;

namespace ElteVan.GUI.Models
{
    /// <summary>
    /// News tile: opens the inbox; the second line shows the featured message.
    /// </summary>
    [JsonConverter(typeof(StandardHomeCellModelConverter))]
    public class NewsHomeCellModel : HomeCellModel
    {
        public NewsHomeCellModel()
        {
            _featureDisplayName = AppResources.Messages;
            PrimaryText = _featureDisplayName;

            // Each received member summary refreshes the tile.
            MessagingCenter.Subscribe<object, RewardMember>(this, Constants.ReceivedRewardMember, (sender, member) => {
                SecondaryText = member.FeaturedMessage;
            });
        }

        public override string Icon
        {
            get
            {
                return "news.png";
            }
        }

        public override string TargetPage
        {
            get
            {
                return "MessagesPage";
            }
        }
    }
}
