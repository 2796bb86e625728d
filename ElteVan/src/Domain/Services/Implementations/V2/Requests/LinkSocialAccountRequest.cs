/*
 * An authenticated request carrying a single Claim to link to the user's account.
 */
namespace ElteVan.Domain.Services.Implementations.V2.Requests
{
	public class LinkSocialAccountRequest : RequestWithAuth
	{
		public LinkSocialAccountRequest () { }

		public DTO.User.V2.Claim Claim { get; set; }
	}
}
