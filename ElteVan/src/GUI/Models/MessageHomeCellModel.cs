/*
 * Home screen tile for messages: its title is the localized Messages text, it names MessagesPage
 * as its target with the messages.png icon, and its badge follows the unread count of each
 * RewardMember received under Constants.ReceivedRewardMember.
 */
using ElteVan.Mobile.Localization;
using Newtonsoft.Json;
using Xamarin.Forms;
using ElteVan.Domain;
using ElteVan.Domain.DTO.Business.V2;

namespace ElteVan.GUI.Models
{
    /// <summary>
    /// Messages tile: opens the inbox; the badge counts unread messages.
    /// </summary>
    [JsonConverter(typeof(StandardHomeCellModelConverter))]
    public class MessageHomeCellModel : HomeCellModel
    {
        public MessageHomeCellModel()
        {
            _featureDisplayName = AppResources.Messages;
            PrimaryText = _featureDisplayName;

            // Each received member summary refreshes the tile.
            MessagingCenter.Subscribe<object, RewardMember>(this, Constants.ReceivedRewardMember, (sender, member) => {
                // A count of 0 clears the badge with null instead of showing "0", so 3 unread
                // messages give "3" and none gives no badge.
                BadgeText = member.UnreadMessages == 0 ? null : member.UnreadMessages.ToString();
            });
        }

        public override string Icon
        {
            get
            {
                return "messages.png";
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
