/*
 * Handles push notifications: registers the device token, navigates to a page from a payload or
 * extracts the page string from it, using settable page and alert presenters.
 */
using ElteVan.Domain.DTO.Core;
using ElteVan.GUI.Contracts;

namespace ElteVan.GUI.Services.Contracts {
    public interface IPushNotificationService {

        IPagePresenter PagePresenter {get; set;}

        IAlertPresentation AlertPresenter {get;set;}

        void NavigateToPageFromNotification(string payload);

        string ExtractPageFromNotification(string payload);

        void RegisterDeviceToken(string token);
    }
}
