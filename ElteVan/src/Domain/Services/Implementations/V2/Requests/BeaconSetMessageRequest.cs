/*
 * Request body that attaches a text message to one beacon, as sent by SetMessage.
 */
using ElteVan.Domain.DTO.Business.V2;

namespace ElteVan.Domain.Services.Implementations.V2.Requests
{
	public class BeaconSetMessageRequest : BusinessRequestWithAuth
	{
		public BeaconSetMessageRequest()
		{
		}
		
		public string			BeaconID	{ get; set; }
        public string				Message		{ get; set; }
	
	}
}
