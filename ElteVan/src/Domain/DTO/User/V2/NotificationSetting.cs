/*
 * Plain data holder for one notification setting: string ID and Name, a boolean Value and a
 * NotificationSettingType, all publicly settable.
 */
namespace ElteVan.Domain.DTO.User.V2
{
    public class NotificationSetting
    {
        public NotificationSetting()
        {
        }

        public string ID
        {
            get;
            set;
        }

        public string Name
        {
            get;
            set;
        }

        public bool Value
        {
            get;
            set;
        }

        public NotificationSettingType Type
        {
            get;
            set;
        }
    }
}
