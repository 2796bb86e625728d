/*
 * Maps a PushNavigationAction to the IPushNavigationActionPage that should display it.
 */
using ElteVan.Domain.DTO.Business.V2;

namespace ElteVan.GUI.Contracts {
    public interface IPushPageMapper {

        IPushNavigationActionPage MapPageFromPushAction(PushNavigationAction navAction);
    }

}
