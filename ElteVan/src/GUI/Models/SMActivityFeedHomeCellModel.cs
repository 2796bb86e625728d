/*
 * Social activity feed tile: it starts with the localized feature title, shows activityfeed.png
 * and opens SMActivityFeedPage. It refreshes itself whenever a login is announced.
 */
using System;
using ElteVan.GUI.Contracts;
using Newtonsoft.Json;
using ElteVan.Mobile.Localization;
using ElteVan.Domain;
using Xamarin.Forms;
using ElteVan.Domain.DTO.User.V2;

namespace ElteVan.GUI.Models
{
    [JsonConverter(typeof(StandardHomeCellModelConverter))]
    public class SMActivityFeedHomeCellModel : HomeCellModel
    {
        public SMActivityFeedHomeCellModel()
        {
            _featureDisplayName = AppResources.SMActivityFeed;
            PrimaryText = _featureDisplayName;

            // The subscription is made in the constructor, so each instance runs Update on every
            // LoginMessage carrying a UserAccount; the account itself is not used.
            MessagingCenter.Subscribe<object , UserAccount>(this, Constants.LoginMessage, (object sender , UserAccount userAccount) => {
                Update();
            });
        }

        public override string Icon
        {
            get
            {
                return "activityfeed.png";
            }
        }

        /// <summary>
        /// Clears only the badge and keeps the title and second line.
        /// </summary>
        public override void RestoreDefaultLabel()
        {
            BadgeText = null;
        }

        public override string TargetPage
        {
            get
            {
                return "SMActivityFeedPage";
            }
        }

        public override void Update()
        {
           
        }
    }
}
