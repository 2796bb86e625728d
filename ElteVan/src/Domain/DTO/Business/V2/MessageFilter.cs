/*
 * Combinable message filter flags; None is 0 and Unread|News gives 3.
 */
using System;

namespace ElteVan.Domain.DTO.Business.V2
{
	[Flags]	
	public enum MessageFilter
	{
		None = 0,
		Unread = 1,
		News = 2,
		Notifications = 4,
		System = 8
	}
}
