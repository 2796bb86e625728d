/*
 * Keeps an in-memory map of notification preferences by type, filled from the user-settings
 * service and emptied when a logout message arrives. Every read and write of that map happens
 * under one lock. GetAllPreferences can answer from the cache first, then always fetches and
 * replaces the cache. GetPreference reuses that fetch to pick out one type. SetPreference saves
 * one toggle, writes the result into the cache and broadcasts PreferenceChanged on the main
 * thread.
 */
using System;
using Autofac;
using ElteVan.Domain;
using ElteVan.Domain.Services.Contracts.V2;
using ElteVan.Domain.DTO.User.V2;
using ElteVan.GUI.Services.Contracts;
using System.Collections.Generic;
using ElteVan.Domain.DTO.Core;
using Xamarin.Forms;

namespace ElteVan.GUI.Services.Implementations
{
	public class NotificationSettingsManager : INotificationSettingsManager
	{
		public NotificationSettingsManager()
		{
			_cacheLock = new object();
			// Clearing on logout stops a later tryCache call from returning the previous account's
			// values until a fetch refills the map.
			MessagingCenter.Subscribe<object>(this, Constants.LogoutMessage, (sender) => {
				lock (_cacheLock) {
					CachedPreferences.Clear();
				}
			});
		}

		private object _cacheLock;
		private Dictionary<NotificationType, NotificationPreference> _cachedPreferences;
		private Dictionary<NotificationType, NotificationPreference> CachedPreferences {
			get {
				if (_cachedPreferences == null) {
					_cachedPreferences = new Dictionary<NotificationType, NotificationPreference>();
				}
				return _cachedPreferences;
			}
		}

		public void GetAllPreferences(Action<Dictionary<NotificationType, NotificationPreference>> onFinish, Action onError, bool tryCache = false)
		{
			lock (_cacheLock) {
				// On a cache hit onFinish runs here and then again after the fetch below, so
				// callers can be called twice. An empty cache skips this early call.
				if (tryCache && CachedPreferences.Count > 0 && onFinish != null) {
					onFinish(CachedPreferences);
				}
			}
			var service = App.Container.Resolve<IUserAccountServiceV2>();
			service.GetUserSettings (AppStrings.GetString (Constants.BusinessID), (preferences) => {
				if (preferences.Code == DomainResponseCode.Success) {
					lock (_cacheLock) {
						// Clear-then-refill drops types the response no longer contains. A
						// non-success response leaves the cache untouched.
						CachedPreferences.Clear ();
						foreach (var pref in preferences.Payload) {
							CachedPreferences [pref.Key] = pref.Value;
						}
						if (onFinish != null) {
							// The caller receives the live cache dictionary, still inside the
							// lock, not a snapshot.
							onFinish (CachedPreferences);
						}
					}
				} else {
					if (onError != null) {
						onError ();
					}
				}
			}, (exception) => {
				if (onError != null) {
					onError ();
				}
			});
		}

		public void GetPreference(NotificationType type, Action<NotificationPreference> onFinish, Action onError, bool tryCache = false)
		{
			lock (_cacheLock) {
				if (tryCache && CachedPreferences.ContainsKey(type) && onFinish != null) {
					onFinish(CachedPreferences[type]);
				}
			}
			// A successful fetch that lacks this type yields onFinish(null), not onError.
			GetAllPreferences ((preferences) => {
				if (preferences.ContainsKey(type)) {
					if (onFinish != null) {
						onFinish (preferences [type]);
					}
				} else {
					if (onFinish != null) {
						onFinish (null);
					}
				}
			}, () => {
				if (onError != null) {
					onError ();
				}
			});
		}

		public void SetPreference(NotificationType type, bool isOn, Action<NotificationPreference> onFinish, Action onError)
		{
			var change = new Dictionary<NotificationType, bool>();
			change[type] = isOn;
			var service = App.Container.Resolve<IUserAccountServiceV2>();
			service.SaveUserSettings (AppStrings.GetString (Constants.BusinessID), change, (response) => {
				if (response.Code == DomainResponseCode.Success) {
					// The cached entry is built from the arguments rather than read back from the
					// service.
					var newPreference = new NotificationPreference {
						On = isOn,
						UserSet = true,
						Type = type
					};
					lock (_cacheLock) {
						CachedPreferences[type] = newPreference;
					}
					if (onFinish != null) {
						onFinish(newPreference);
					}
					Device.BeginInvokeOnMainThread(() => {
						MessagingCenter.Send<object, NotificationPreference>(this, Constants.PreferenceChanged, newPreference);
					});
				}
				else {
					// On failure onFinish gets null and onError is not called. On an exception
					// only APIException is sent and neither callback runs.
					MessagingCenter.Send<object, DomainResponse> (this, Constants.APIError, response);
					if (onFinish != null) {
						onFinish(null);
					}
				}
			}, (exception) => {
				MessagingCenter.Send<object, Exception> (this, Constants.APIException, exception);
			});
		}
	}
}
