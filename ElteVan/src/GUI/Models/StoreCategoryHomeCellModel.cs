/*
 * Store tile variant that inherits the store title, icon, badge subscription and badge-only reset,
 * and differs only by opening StoreCategoryPage.
 */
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
    public class StoreCategoryHomeCellModel : StoreHomeCellModel
    {
        public StoreCategoryHomeCellModel()
        {
            
        }

        public override string TargetPage
        {
            get
            {
                return "StoreCategoryPage";
            }
        }
    }
}
