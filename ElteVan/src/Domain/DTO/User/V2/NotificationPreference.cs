using System;
using Newtonsoft.Json;

namespace ElteVan.Domain.DTO.User.V2
{
    /// <summary>
    /// Whether one notification type is on, and whether the user or the system chose that setting.
    /// </summary>
    public class NotificationPreference
    {
        public NotificationPreference()
        {
            
        }

        /// <summary>
        /// The notification type
        /// </summary>
        /// <value>The type.</value>
        [JsonProperty(PropertyName = "notificationType", NullValueHandling = NullValueHandling.Ignore)]
        public NotificationType Type { get; set; }

        /// <summary>
        /// True if the notification type is turned on. False if off.
        /// </summary>
        /// <value><c>true</c> if on; otherwise, <c>false</c>.</value>
        [JsonProperty(PropertyName = "on", NullValueHandling = NullValueHandling.Ignore)]
        public bool On { get; set; }

        /// <summary>
        /// If the user set this preference. False if the system set it.
        /// </summary>
        /// <value><c>true</c> if set by the user; otherwise, <c>false</c>.</value>
        [JsonProperty(PropertyName = "userSet", NullValueHandling = NullValueHandling.Ignore)]
        public bool UserSet { get; set; }
    }
}
