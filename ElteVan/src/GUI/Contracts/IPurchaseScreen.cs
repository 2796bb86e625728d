/*
 * Holds purchase screen state: the RewardItem, available points, quantity, shipping Address and
 * auto-redeem flag.
 */
using ElteVan.Domain.DTO.Business.V2;
using ElteVan.GUI.Models;

namespace ElteVan.GUI.Contracts {
    
    public interface IPurchaseScreen {

        RewardItem Reward{ get; set;}
        int AvailablePoints{ get; set;}
        int Quantity{ get; set;}
        Address ShippingAddress{ get;set;}

        bool AutoRedeem{ get;set;}
    }

}
