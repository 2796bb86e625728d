/*
 * Reads business data: businesses, locations, location groups, the reward store, events, media,
 * ways to earn and nearby beacons. Every method returns a bool and reports its outcome through two
 * callbacks: onFinish receives a DomainPayloadResponse that wraps the typed payload, and onError
 * receives an exception.
 */
using System;
using System.Collections.Generic;
using ElteVan.Domain.DTO.Business.V2;
using ElteVan.Domain.DTO.Core;
using ElteVan.Domain.Services.Implementations.V2.Requests;

namespace ElteVan.Domain.Services.Contracts.V2
{

	/// <summary>
	/// Defines the service that manages all requests related to listing businesses.
	/// </summary>
	public interface IBusinessService
	{
		/// <summary>
		/// Results are paged by pageNumber and itemsPerPage; the overload below takes a list of
		/// business IDs instead of one.
		/// </summary>
		bool GetBusinesses(string businessID, string search, BusinessSort sortField, ListSortDirection SortDirection, int pageNumber, int itemsPerPage, Action<DomainPayloadResponse<List<BusinessDetails>>> onFinish, Action<Exception> onError);
		bool GetBusinesses(List<string> businessIDs, string search, BusinessSort sortField, ListSortDirection SortDirection, int pageNumber, int itemsPerPage, Action<DomainPayloadResponse<List<BusinessDetails>>> onFinish, Action<Exception> onError);
		bool GetLocation(string businessID, string programID, double? userLatitude, double? userLongitude, string postalCode, string locationID, DistanceUOMSystem units, Action<DomainPayloadResponse<Location>> onFinish, Action<Exception> onError);
		bool GetNearestLocation(string businessID, string programID, double? userLatitude, double? userLongitude, string postalCode, DistanceUOMSystem units, Action<DomainPayloadResponse<Tuple<Location,int>>> onFinish, Action<Exception> onError);
		/// <summary>
		/// Groups come back keyed by Guid, the same key type as the optional GroupID filter of
		/// GetLocations.
		/// </summary>
		bool GetLocationGroups(string businessID, string programID, Action<DomainPayloadResponse<Dictionary<Guid,LocationGroup>>> onFinish, Action<Exception> onError);
		bool GetLocations(string businessID, string programID, double? userLatitude, double? userLongitude, double radius, DistanceUOMSystem units, string postalCode, int pageNumber, int itemsPerPage, Action<DomainPayloadResponse<List<Location>>> onFinish, Action<Exception> onError, Guid? GroupID = null);
		/// <summary>
		/// The price bounds default to 0 and int.MaxValue, so leaving them out sets no price limit;
		/// the payload bundles items, types and categories.
		/// </summary>
		bool GetRewardStore(string businessID, string programID, List<string> categoryIDs, int pageNumber, int itemsPerPage, Action<DomainPayloadResponse<Tuple<List<RewardItem>,List<RewardType>,List<RewardCategory>>>> onFinish, Action<Exception> onError, int minPrice = 0, int maxPrice = int.MaxValue);
		/// <summary>
		/// Takes the same date window, position, radius and query scope as GetEvents, but has no
		/// paging.
		/// </summary>
		bool GetEventSummaries(string businessID, string programID, DateTime start, DateTime end, double? userLatitude, double? userLongitude, double radius, DistanceUOMSystem system, CalendarEventsQuery query, Action<DomainPayloadResponse<List<CalendarDaySummary>>> onFinish, Action<Exception> onError);
		/// <summary>
		/// EventGroupList calls this with null coordinates when location is off,
		/// CalendarEventsQuery.All, featuredOnly false and modifyMultiDayStart true.
		/// </summary>
		bool GetEvents(string businessID, string programID, DateTime start, DateTime end, double? userLatitude, double? userLongitude, double radius, DistanceUOMSystem system, CalendarEventsQuery query, bool featuredOnly, int pageNumber, int itemsPerPage, Action<DomainPayloadResponse<List<Event>>> onFinish, Action<Exception> onError, bool modifyMultiDayStart=false);
		bool GetMedia(string businessID, string search, BusinessSort sortField, ListSortDirection SortDirection, int pageNumber, int itemsPerPage, Action<DomainPayloadResponse<List<Media>>> onFinish, Action<Exception> onError);

		bool WaysToEarn (string businessID, string programID, Action<DomainPayloadResponse<List<WayToEarn>>> onFinish, Action<Exception> onError);

		/// <summary>
		/// Unlike the other position-based calls, this one needs a non-null latitude and longitude.
		/// </summary>
		bool GetClosestBeacons (string businessID, int numberOfBeacons, double userLatitude, double userLongitude, Action<DomainPayloadResponse<List<Beacon>>> onFinish, Action<Exception> onError);

	}
}
