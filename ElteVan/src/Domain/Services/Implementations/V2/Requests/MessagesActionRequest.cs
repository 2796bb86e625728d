/*
 * An authenticated request naming, by identifier, the messages an action applies to.
 */
namespace ElteVan.Domain.Services.Implementations.V2.Requests
{
	public class MessagesActionRequest : BusinessRequestWithAuth
	{
		public MessagesActionRequest () { }

		public string[] MessageIDs { get; set; }
	}
}
