/*
 * Reads and writes notification preferences per NotificationType through callbacks; both reads
 * accept tryCache, which defaults to false, and failures reach a parameterless onError with no
 * exception details.
 */
using System;
using System.Collections.Generic;
using ElteVan.Domain.DTO.User.V2;

namespace ElteVan.GUI.Services.Contracts {

    public interface INotificationSettingsManager {

        void GetAllPreferences(Action<Dictionary<NotificationType, NotificationPreference>> onFinish, Action onError, bool tryCache = false);

        void GetPreference(NotificationType type, Action<NotificationPreference> onFinish, Action onError, bool tryCache = false);

        void SetPreference(NotificationType type, bool isOn, Action<NotificationPreference> onFinish, Action onError);
    }

 
}
