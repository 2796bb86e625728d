/*
 * The base for requests made for a signed-in user, adding user identity, tokens, user location and
 * a unit system to the SimpleRequest data. Its constructor resolves the push token store from
 * App.Container, so the container must be built before any subclass is created.
 */
using Autofac;

namespace ElteVan.Domain.Services.Implementations.V2.Requests
{
	public class RequestWithAuth : SimpleRequest
	{
		public RequestWithAuth ()
		{
			// This runs after SimpleRequest's constructor. UserID and the tokens are left for the
			// caller to set.
			MobileDeviceKey = App.Container.Resolve<GUI.Services.Contracts.IPushTokenStorage>().GetToken();
            RetailerAppDeviceID = App.RetailerAppDeviceID;
		}

        	public string UserID { get; set; }
		public string AccessToken { get; set; }
		public string RefreshToken { get; set; }
		public double? UserLatitude { get; set; }
		public double? UserLongitude { get; set; }
		public DTO.Business.V2.DistanceUOMSystem DistanceUOMSystem { get; set; }
		public string MobileDeviceKey { get; set; }

        public string RetailerAppDeviceID { get; set; }
	}
}
