/*
 * Sends notification on/off flags keyed by notification type, together with the inherited auth
 * data.
 */
using System;
using System.Collections.Generic;

namespace ElteVan.Domain.Services.Implementations.V2.Requests
{
	public class SaveUserSettingsRequest : RequestWithAuth
	{
		public SaveUserSettingsRequest () { }


		public Dictionary<DTO.User.V2.NotificationType, Boolean> NotificationSettings { get; set; }
	}
}
