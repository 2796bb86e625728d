/*
 * Scan tile: it starts with the localized feature title and shows scan.png. Its page key is
 * "Scanner", which does not follow the "...Page" pattern of the other tiles.
 */
using ElteVan.GUI.Contracts;
using Newtonsoft.Json;
using ElteVan.Mobile.Localization;
using ElteVan.Domain;

namespace ElteVan.GUI.Models
{
    [JsonConverter(typeof(StandardHomeCellModelConverter))]
    public class ScanHomeCellModel : HomeCellModel
    {
        public ScanHomeCellModel()
        {
            _featureDisplayName = AppResources.ScanFeature;
            PrimaryText = _featureDisplayName;
        }

        public override string Icon
        {
            get
            {
                return "scan.png";
            }
        }

        /// <summary>
        /// Clears only the badge, leaving the title and second line as they are.
        /// </summary>
        public override void RestoreDefaultLabel()
        {
            BadgeText = null;
        }

        public override string TargetPage
        {
            get
            {
                return "Scanner";
            }
        }
    }
}
