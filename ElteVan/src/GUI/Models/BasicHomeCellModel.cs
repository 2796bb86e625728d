/*
 * Tile for any CellType the converter does not match. It has no icon, and TargetPage stays null
 * until SetTargetPage is called, since JSON cannot fill the private field.
 */
using ElteVan.Mobile.Localization;
using ElteVan.GUI.Contracts;
using Newtonsoft.Json;
using ElteVan.Domain;

namespace ElteVan.GUI.Models
{
    [JsonConverter(typeof(StandardHomeCellModelConverter))]
    public class BasicHomeCellModel : HomeCellModel
    {
        private string _targetPage;

        public BasicHomeCellModel(){}

        public override string TargetPage
        {
            get
            {
                return _targetPage;
            }
        }

        public void SetTargetPage(string target)
        {
            _targetPage = target;
        }
    }
}
