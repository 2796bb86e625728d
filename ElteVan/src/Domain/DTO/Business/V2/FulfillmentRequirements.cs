/*
 * Bit flags for contact details a fulfillment needs; Email|Phone combines to 5.
 */
using System;

namespace ElteVan.Domain.DTO.Business.V2
{
	[Flags]
	public enum FulfillmentRequirements
	{
		None = 0,
		Email = 1,
		Address = 2,
		Phone = 4
	}
}
