/*
 * An auth response that returns the full UserAccount with any reissued tokens.
 */
namespace ElteVan.Domain.Services.Implementations.V2.Response
{
	public class AuthUserAccountResponse : AuthResponse
	{
		public AuthUserAccountResponse () { }

		public DTO.User.V2.UserAccount Account { get; set; }
	}
}
