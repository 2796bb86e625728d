using System;
using System.Collections.Generic;
using ElteVan.Domain.DTO.Business.V2;
using ElteVan.Domain.DTO.Core;

namespace ElteVan.Domain.Services.Contracts.V2 {

	/**
	 * This service provides the API endpoints for beacon administration. This service manages beacons within a program and changing beacon organizations.
	 *
	 * @since 5.0.0
	 */
	public interface IProgramAdminService {

		/*
		 * Searches for beacons based upon the given parameters. The DTO used to search supports several fields but only a few of them are required. For a full list of searchable
		 * fields on a beacon, see the Beacon DTO documentation. Beacons can be searched by their location name, their UUID, their major and minor id as well as their current status.
		 * Any combination of those beacon fields can be used to search for beacons. 
		 * 
		 * @param businessID Business where the program is located. This ID is used in matching the request with the target context.
     	 * @param programID Program where the beacons are to be searched.
     	 * @param search Data object that contains the parameters to search for beacons with.
     	 * @param pageNum Page identifier in a multi-page response.
     	 * @param itemsPerPage Count of items to include in each page.
     	 * @param onFinish Handler to invoke when the operation is complete.
     	 * @param onError Handler to invoke when an error occurs.
		 */
		bool BeaconSearch(string businessID, string programID, BeaconSearchDTO search, int pageNum, int itemsPerPage, Action<DomainPayloadResponse<List<Beacon>>> onFinish, Action<Exception> onError);

		/*
		 * Associates the given beacon with a target location. This will indicate the physical location of the beacon whenever it shows up in the app. Beacons that are associated
		 * with locations will be more noticeable because they are recognized as a valid location and will be prioritized in the notification hierarchy.
		 * 
		 * @param businessID The ID of the business wherein contains the target program for the request.
     	 * @param programID The ID of the program where the beacons live. 
     	 * @param beaconID The ID of the beacon that is to be associated with the location.
     	 * @param locName The name of the location that will be associated with the beacon.
     	 * @param lat The target latitude of the location.
     	 * @param lon The target longitude of the location.
     	 * @param onFinish Handler to invoke when the operation is complete.
     	 * @param onError Handler to invoke when an error occurs.
		 */
		bool SetLocation(string businessID, string programID, string beaconID, string locName, double lat, double lon, Action<DomainResponse> onFinish, Action<Exception> onError);

		/*
		 * Associates a message to a beacon. The message that is bound to the beacon will appear in the messages whenever a user of the program comes into range of the beacon. The 
		 * message that is associated with the location should target the beacon using it's unique identifier since messages support a unique identification string that is separate
		 * from the "official" identification of the beacon. This unique identifier should be used to uniquely identify any series of messages that represent the same target concept
		 * or idea. 
		 *  
		 * For example, if a store has a beacon that they use to inform users of their nearby sales, the beacon should be assigned a location of somewhere around the unique sales 
		 * items available and the message should have a unique identifier that is able to target the corresponding sales. So, if there are ice cream sales, the message should be
		 * for ice cream while the beacon's location should reflect the region around the ice cream sales. If the ice cream sale ends, instead of updating the message and moving the 
		 * beacon, the ice cream should be replaced and only the message content itself should be updated. Both beacon information and messages can be updated, but it is strongly
		 * encouraged to not update the beacon's location and it's associated messages at the same time because this will cause confusion to long-time users. In general, it is 
		 * preferred to have multiple beacons that are checked in and out at a particular physical location along with corresponding messages, or multiple beacons in the same 
		 * physical location that are best noticed during different circumstance. Using a single beacon that is updated often is not recommended because different messages may be
		 * acted upon.
		 * 
		 * @param businessID The ID of the business that contains the target program for the request. The business ID is used in identifying the context of a particular action to
		 * 		the proper businss domain.
     	 * @param programID The ID of the program that contains the beacons/messages of the target operation
     	 * @param beaconID The "official" ID of the beacon. This is the identifier for the beacon itself. This ID can be obtained from the results from the "beaconSearch" API
     	 * 		method.
     	 * @param message The message that will be associated with the beacon.
     	 * @param onFinish Handler to invoke when the operation is complete.
     	 * @param onError Handler to invoke when an error occurs.
		 */
		bool SetMessage(string businessID, string programID, string beaconID, string message, Action<DomainResponse> onFinish, Action<Exception> onError);

	}

}
