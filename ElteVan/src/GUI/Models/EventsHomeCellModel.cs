using ElteVan.Mobile.Localization;
using Newtonsoft.Json;
using Xamarin.Forms;
using ElteVan.Domain;
using ElteVan.Domain.DTO.Business.V2;

namespace ElteVan.GUI.Models
{
    /// <summary>
    /// Events tile: opens the events page; the second line names the next event.
    /// </summary>
    [JsonConverter(typeof(StandardHomeCellModelConverter))]
    public class EventsHomeCellModel : HomeCellModel
    {
        public EventsHomeCellModel()
        {
            _featureDisplayName = AppResources.EventCalendar;
            PrimaryText = _featureDisplayName;

            // Each received member summary refreshes the tile.
            MessagingCenter.Subscribe<object, RewardMember>(this, Constants.ReceivedRewardMember, (sender, member) => {
                SecondaryText = member.NextEvent == null ? null : member.NextEvent.Name;
            });
        }

        public override string Icon
        {
            get
            {
                return "events.png";
            }
        }

        public override string TargetPage
        {
            get
            {
                return "EventsPage";
            }
        }
    }
}
