using ElteVan.Domain.DTO.User.V2;
using ElteVan.GUI.Services.Contracts;
using Xamarin.Forms;

namespace ElteVan.GUI.Models
{
    /// <summary>
    /// One row of the more-menu, read from FeaturePageContent.json. Target is the page key, or for
    /// a setting the notification type's name.
    /// </summary>
    public class ActionCellModel
    {
        public ActionCellModel()
        {
        }

        public ActionType ActionType { get; set; }
        public string PrimaryText { get; set; }
        public string Icon { get; set; }
        [Newtonsoft.Json.JsonIgnore]
        public ImageSource ImageSource { get; set; }
        public string UrlString { get; set; }
        public string Target { get; set; }
        public NotificationType NotificationType { get; set; }
        public bool Setting { get; set; }
        public bool UseSandboxedWebview { get; set; }
        public bool DeviceLaunch { get; set; }
        public string ErrorUrl { get; set; }
        public string ErrorTitle { get; set; }
        public string ErrorMessage { get; set; }
        public string ErrorAction { get; set; }
        [Newtonsoft.Json.JsonIgnore]
        public IActionCellResponder Responder { get; set; }
    }
}
