/*
 * Contract for a view that navigates when handed a PushNavigationAction message.
 */
using ElteVan.Domain.DTO.Business.V2;

namespace ElteVan.GUI.Contracts {

    public interface IDrilldown {

        void Navigate(PushNavigationAction navMessage);
    }

}
