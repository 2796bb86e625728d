/*
 * An auth response with two maps keyed by notification type: an on/off flag per type and a
 * NotificationPreference per type. The two maps are independent.
 */
using System;
using System.Collections.Generic;

namespace ElteVan.Domain.Services.Implementations.V2.Response
{
	public class GetUserSettingsResponse : AuthResponse
	{
		public GetUserSettingsResponse () { }


		public Dictionary<DTO.User.V2.NotificationType, Boolean> NotificationSettings { get; set; }
		public Dictionary<DTO.User.V2.NotificationType, DTO.User.V2.NotificationPreference> NotificationPreferences { get; set; }
	}
}
