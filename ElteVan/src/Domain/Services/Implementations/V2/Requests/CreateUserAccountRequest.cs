/*
 * An unauthenticated request carrying the account to create, in the flattened form that converts
 * to and from UserAccount.
 */
namespace ElteVan.Domain.Services.Implementations.V2.Requests
{
	public class CreateUserAccountRequest : SimpleRequest
	{
		public CreateUserAccountRequest () { }

		public SimplifiedUserAccountDTO Account { get; set; }
	}
}
