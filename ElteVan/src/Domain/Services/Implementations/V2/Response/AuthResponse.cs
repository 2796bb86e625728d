/*
 * The base for responses to authenticated calls, carrying the user identifier and any reissued
 * tokens. ApplyAuth copies the result of a token check onto any AuthResponse subtype and returns
 * it with its own type, so calls can be chained.
 */
using System;

namespace ElteVan.Domain.Services.Implementations.V2.Response
{
	public class AuthResponse : SimpleResponse
	{
		public AuthResponse () { }

		/// <summary>
		/// Gives the same result as the default constructor followed by ApplyAuth; UserID stays
		/// unset.
		/// </summary>
		public AuthResponse (DTO.User.V2.IsAuthValid request)
		{
			this.ApplyAuth(request);
		}
		public string UserID { get; set; }
		public Boolean WasAuthReissued { get; set; }
		public string AccessToken { get; set; }
		public string RefreshToken { get; set; }
	}

	public static class AuthExtensions {
		public static T ApplyAuth<T>(this T instance, DTO.User.V2.IsAuthValid request) where T : AuthResponse {
			instance.WasAuthReissued = request.WasReissued;
			// Tokens are copied only when WasReissued is true; otherwise both are set to null,
			// overwriting any earlier value.
			instance.AccessToken = request.WasReissued ? request.ReissuedAccessKey : null;
			instance.RefreshToken = request.WasReissued ? request.ReissuedRefreshKey : null;
			return instance;
		}
	}
}
