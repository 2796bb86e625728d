/*
 * Presents a local notification with a title and message; the PushAction defaults to null.
 */
using ElteVan.Domain.DTO.Business.V2;

namespace ElteVan.GUI.Contracts {
     
    public interface ILocalNotification {

        void PresentNotification (string title, string message, PushAction action = null);
    }
}
