/*
 * The root of every response type here, carrying a success flag, an error message and an optional
 * numeric error code.
 */
using System;
using System.Collections.Generic;

namespace ElteVan.Domain.Services.Implementations.V2.Response
{
	public class SimpleResponse
	{
		public SimpleResponse () { }

		public Boolean Successful { get; set; }
		public string ErrorMessage { get; set; }
		/// <summary>
		/// Nullable, so "no code" stays distinct from a code of zero.
		/// </summary>
		public int? ErrorCode {get; set; }

		/// <summary>
		/// The accepted authentication claim types; because this is on the base class, any response
		/// can carry them.
		/// </summary>
		public List<DTO.User.V2.ClaimType> AcceptedAuthenticationProviders { get; set; }
	}
}
