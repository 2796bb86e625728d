/*
 * Store tile: it starts with the localized store title, shows store.png and opens StorePage. It
 * keeps its badge in step with the reward total sent in RewardMember messages.
 */
using System;
using ElteVan.GUI.Contracts;
using Newtonsoft.Json;
using ElteVan.Mobile.Localization;
using Xamarin.Forms;
using ElteVan.Domain;
using ElteVan.Domain.DTO.Business.V2;
using ElteVan.Domain.DTO.User.V2;

namespace ElteVan.GUI.Models
{
    [JsonConverter(typeof(StandardHomeCellModelConverter))]
    public class StoreHomeCellModel : HomeCellModel
    {
        public StoreHomeCellModel()
        {
            _featureDisplayName = AppResources.StoreFeature;
            PrimaryText = _featureDisplayName;

            // Subscribes in the constructor. A member total of 0 clears the badge, and a total of
            // 3 shows "3".
            MessagingCenter.Subscribe<object, RewardMember>(this, Constants.ReceivedRewardMember, (sender, member) => {
                if (member.TotalRewards == 0)
                {
                    BadgeText = null;
                    return;
                }
                BadgeText = member.TotalRewards.ToString();
            });
        }

        public override string Icon
        {
            get
            {
                return "store.png";
            }
        }

        /// <summary>
        /// Clears only the badge; the title and second line stay as they are.
        /// </summary>
        public override void RestoreDefaultLabel()
        {
            BadgeText = null;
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
