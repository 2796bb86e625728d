/*
 * An auth response for administrators that adds a business identifier and an unsigned numeric
 * access level.
 */
using System;

namespace ElteVan.Domain.Services.Implementations.V2.Response
{
	public class AdminAuthResponse : AuthResponse
	{
		public AdminAuthResponse () { }

		public string BusinessID { get; set; }
		public UInt32 AccessLevel { get; set; }
	}
}
