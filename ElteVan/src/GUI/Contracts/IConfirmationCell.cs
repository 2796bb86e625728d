/*
 * Contract for a cell holding one ActionReward and toggling its separator's visibility.
 */
using ElteVan.Domain.DTO.Business.V2;

namespace ElteVan.GUI.Contracts {
    public interface IConfirmationCell {

        void SetSeparatorVisibility(bool visible);

         ActionReward ActionReward { get; set; }
    }


}
