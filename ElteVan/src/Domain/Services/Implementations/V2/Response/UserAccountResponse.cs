/*
 * Returns a UserAccount without the token fields of AuthUserAccountResponse, so no reissued tokens
 * come back.
 */
using Xamarin.Forms;
using ElteVan.Domain.DTO.User.V2;

namespace ElteVan.Domain.Services.Implementations.V2.Response
{
	public class UserAccountResponse : SimpleResponse
	{
		public UserAccountResponse () { }

		public UserAccount Account { get; set; }
	}
}
