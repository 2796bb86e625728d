/*
 * Wraps the remote business API: businesses, media, ways to earn, locations and location groups,
 * the reward store, events and beacons. Most public methods build a request object, serialize it
 * with HttpRestHelpers.ToHttpContent and post it through a fresh RequestHandler inside an action
 * handed to SpawnTask. The outcome goes to onFinish as a DomainPayloadResponse carrying a success
 * or error code, and any exception goes to onError. The only shared state is the location-group
 * cache: GetLocationGroups fills it, and GetLocations reads it to attach a Group to each location,
 * so groups appear on locations only after a successful group fetch.
 */
using Autofac;
using ElteVan.Domain.DTO.Business.V2;
using ElteVan.Domain.DTO.Core;
using ElteVan.Domain.Services.Contracts.V2;
using ElteVan.Domain.Services.Implementations.V2.Requests;
using ElteVan.Domain.Services.Implementations.V2.Response;
using ElteVan.GUI.Helpers;
using ElteVan.GUI.Services.Contracts;
using Newtonsoft.Json;
using NodaTime;
using NodaTime.Serialization.JsonNet;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace ElteVan.Domain.Services.Implementations.V2
{
	public class BusinessService : ServiceBase, IBusinessService
	{
		#region Init/ Startup

		/// <summary>
		/// Groups keyed by GroupID. The field stays null until the first successful group fetch,
		/// and each later success replaces the whole dictionary.
		/// </summary>
		private Dictionary<Guid, LocationGroup> _cachedLocationGroups;
		/// <summary>
		/// Business ID the cached groups belong to. A group request for any other business skips
		/// the cache and refetches.
		/// </summary>
		private string _cachedBusinessID;
		/// <summary>
		/// Guards replacement of the cache and delivery of a cached result to a caller.
		/// </summary>
		private object _cachedGroupsLock = new Object();

		public BusinessService ()
		{
		}

		#endregion

		#region Businesses

		/// <summary>
		/// Puts the single ID into a one-element list and delegates to the list overload, so both
		/// overloads send the same request shape.
		/// </summary>
		public bool GetBusinesses (string businessID, string search, BusinessSort sortField, ListSortDirection SortDirection, int pageNumber, int itemsPerPage, Action<DomainPayloadResponse<List<BusinessDetails>>> onFinish, Action<Exception> onError)
		{
			var businessIDs = new List<string> ();
			businessIDs.Add (businessID);
			return GetBusinesses (businessIDs, search, sortField, SortDirection, pageNumber, itemsPerPage, onFinish, onError);
		}

		/// <summary>
		/// Paging is zero-based. Skip is pageNumber * itemsPerPage, so page 2 with 20 per page
		/// skips 40 and takes 20.
		/// </summary>
		public bool GetBusinesses(List<string> businessIDs, string search, BusinessSort sortField, ListSortDirection SortDirection, int pageNumber, int itemsPerPage, Action<DomainPayloadResponse<List<BusinessDetails>>> onFinish, Action<Exception> onError)
		{
			Action workAction = () => 
			{
				try
				{
					var uri = ElteVan.GUI.Helpers.ApiUrls.GetBusiness();
					var ws = uri.ToString ();
					var content = HttpRestHelpers.ToHttpContent (new GetBusinessesRequest 
					{
						Take = itemsPerPage,
						Skip = pageNumber * itemsPerPage,
						SortField = sortField,
						SortDirection = SortDirection,
						Search = search,
						BusinessIDs = businessIDs
					});
					var handler = new RequestHandler ();
					var response = handler.Post<GetBusinessesRequest, BusinessesResponse>(
						ws,
						content);
					// Both branches call onFinish. On failure the businesses the server returned
					// are still passed along, and ErrorCode falls back to -1 when the server gave
					// none. An exception thrown from the post, or from inside onFinish itself,
					// lands in the catch and is reported through onError.
					if(response.Successful) {
						onFinish(new DomainPayloadResponse<List<BusinessDetails>>
						{
							Code = DomainResponseCode.Success,
							Payload = response.Businesses
						});
					}
					else {
						onFinish(new DomainPayloadResponse<List<BusinessDetails>>
						{
							Code = DomainResponseCode.Error,
							ErrorCode = response.ErrorCode.HasValue ? response.ErrorCode.Value : -1,
							Message = response.ErrorMessage,
							Payload = response.Businesses
						});
					}
				}
				catch (Exception fail)
				{
					onError (fail);
				}
			};
			// The method returns SpawnTask's result, not the outcome of the request; the outcome
			// arrives only through the callbacks.
			return SpawnTask (workAction);
		}

		/// <summary>
		/// Reuses GetBusinessesRequest against the media endpoint, with the business filter fixed
		/// to the single given ID and the same zero-based paging as GetBusinesses.
		/// </summary>
		public bool GetMedia(string businessID, string search, BusinessSort sortField, ListSortDirection SortDirection, int pageNumber, int itemsPerPage, Action<DomainPayloadResponse<List<Media>>> onFinish, Action<Exception> onError)
		{
			Action workAction = () => 
			{
				try
				{
					var ws = ElteVan.GUI.Helpers.ApiUrls.GetMedia().ToString ();
					var content = HttpRestHelpers.ToHttpContent (new GetBusinessesRequest 
					{
						Take = itemsPerPage,
						Skip = pageNumber * itemsPerPage,
						SortField = sortField,
						SortDirection = SortDirection,
						Search = search,
						BusinessIDs = new List<string> { businessID }
					});
					var response = new RequestHandler ().Post<GetBusinessesRequest, MediaResponse>(ws, content);
					// A single onFinish call covers both outcomes. ErrorCode is 0 on success,
					// otherwise the server's code or -1 when none was given. Message and Payload
					// are passed through either way.
					onFinish(new DomainPayloadResponse<List<Media>>
					{
						Code = response.Successful ? DomainResponseCode.Success : DomainResponseCode.Error,
						ErrorCode = response.Successful ? 0 : (response.ErrorCode.HasValue ? response.ErrorCode.Value : -1),
						Message = response.ErrorMessage,
						Payload = response.Media
					});
				}
				catch (Exception fail)
				{
					onError (fail);
				}
			};
			return SpawnTask (workAction);
		}

		/// <summary>
		/// Sends the business and program IDs together and returns the ways to earn through the
		/// same success/error envelope as the other calls.
		/// </summary>
		public bool WaysToEarn (string businessID, string programID, Action<DomainPayloadResponse<List<WayToEarn>>> onFinish, Action<Exception> onError)
		{
			Action workAction = () => 
			{
				try
				{
					var ws = ElteVan.GUI.Helpers.ApiUrls.GetWaysToEarn().ToString ();
					var content = HttpRestHelpers.ToHttpContent (new BusinessRequest 
					{
						BusinessID = businessID,
						ProgramID = programID
					});
					var response = new RequestHandler ().Post<BusinessRequest, WaysToEarnResponse>(ws, content);
					onFinish(new DomainPayloadResponse<List<WayToEarn>>
					{
						Code = response.Successful ? DomainResponseCode.Success : DomainResponseCode.Error,
						ErrorCode = response.Successful ? 0 : (response.ErrorCode.HasValue ? response.ErrorCode.Value : -1),
						Message = response.ErrorMessage,
						Payload = response.WaysToEarn
					});
				}
				catch (Exception fail)
				{
					onError (fail);
				}
			};
			return SpawnTask (workAction);
		}

		#endregion

		#region Locations/ Groups

		/// <summary>
		/// locationID is sent as RetailerStoreID, and units fills both RadiusUOM and
		/// DistanceUOMSystem.
		/// </summary>
		public bool GetLocation(string businessID, string programID, double? userLatitude, double? userLongitude, string postalCode, string locationID, DistanceUOMSystem units, Action<DomainPayloadResponse<Location>> onFinish, Action<Exception> onError)
		{
			Action workAction = () => 
			{
				try
				{
					var uri = ElteVan.GUI.Helpers.ApiUrls.GetLocation();
					var ws = uri.ToString ();
					var content = HttpRestHelpers.ToHttpContent (new GetLocationRequest 
					{
						BusinessID = businessID,
						RetailerStoreID = locationID, 
						Latitude = userLatitude,
						Longitude = userLongitude,
						PostalCode = postalCode,
						RadiusUOM = units,
						DistanceUOMSystem = units
					});
					var handler = new RequestHandler ();

					// The NodaTime converters backed by the TZDB time-zone provider are registered
					// so NodaTime values in the location response can be deserialized. The
					// settings go to Post as its third argument.
					var settings = new JsonSerializerSettings();
					IDateTimeZoneProvider tzdbp = NodaTime.DateTimeZoneProviders.Tzdb;
					settings.ConfigureForNodaTime(tzdbp);

					var response = handler.Post<GetLocationRequest, LocationResponse>(
						ws,
						content,
						settings
					);
					if(response.Successful) {
						onFinish(new DomainPayloadResponse<Location>
						{
							Code = DomainResponseCode.Success,
							Payload = response.Location
						});
					}
					else {
						onFinish(new DomainPayloadResponse<Location> {
							Code = DomainResponseCode.Error,
							Payload = response.Location,
							ErrorCode = response.ErrorCode.HasValue ? response.ErrorCode.Value : -1,
							Message = response.ErrorMessage
						});
					}
				}
				catch (Exception fail)
				{
					onError (fail);
				}
			};

			return SpawnTask (workAction);
		}


		/// <summary>
		/// Returns the nearest location paired with the server's total location count, using the
		/// same request shape as GetLocation but without a store ID.
		/// </summary>
		public bool GetNearestLocation(string businessID, string programID, double? userLatitude, double? userLongitude, string postalCode, DistanceUOMSystem units, Action<DomainPayloadResponse<Tuple<Location, int>>> onFinish, Action<Exception> onError)
		{
			Action workAction = () => 
			{
				try
				{
					var uri = ElteVan.GUI.Helpers.ApiUrls.NearestLocation();
					var ws = uri.ToString ();
					var content = HttpRestHelpers.ToHttpContent (new GetLocationRequest 
					{
						BusinessID = businessID,
						Latitude = userLatitude,
						Longitude = userLongitude,
						PostalCode = postalCode,
						RadiusUOM = units,
						DistanceUOMSystem = units
					});
					var handler = new RequestHandler ();

					var settings = new JsonSerializerSettings();
					IDateTimeZoneProvider tzdbp = NodaTime.DateTimeZoneProviders.Tzdb;
					settings.ConfigureForNodaTime(tzdbp);

					var response = handler.Post<GetLocationRequest, NearestLocationResponse>(
						ws,
						content,
						settings
					);

					// The tuple is built before the success check, so both branches hand back the
					// location and the total count exactly as the response holds them.
					var tuple = new Tuple<Location, int> (response.Location, response.TotalLocations);
					if(response.Successful) {
						onFinish(new DomainPayloadResponse<Tuple<Location, int>>
						{
							Code = DomainResponseCode.Success,
							Payload = tuple
						});
					}
					else {
						onFinish(new DomainPayloadResponse<Tuple<Location, int>> {
							Code = DomainResponseCode.Error,
							Payload = tuple,
							ErrorCode = response.ErrorCode.HasValue ? response.ErrorCode.Value : -1,
							Message = response.ErrorMessage
						});
					}
				}
				catch (Exception fail)
				{
					onError (fail);
				}
			};

			return SpawnTask (workAction);
		}

		public bool GetLocationGroups(string businessID, string programID, Action<DomainPayloadResponse<Dictionary<Guid, LocationGroup>>> onFinish, Action<Exception> onError)
		{

			// A cache hit needs four things: a non-null, non-empty cache, a non-null onFinish, and
			// the same business ID as the cache. On a hit, onFinish runs synchronously on the
			// caller's thread and true is returned without spawning a task. An empty group
			// dictionary therefore always triggers a refetch. programID plays no part in the cache
			// key.
			if (this._cachedLocationGroups != null && this._cachedLocationGroups.Count > 0
				&& onFinish != null && this._cachedBusinessID == businessID) 
			{
				lock (this._cachedGroupsLock)
				{
					// The caller receives the cached dictionary instance itself. A later refresh
					// assigns a new dictionary to the field, so callers holding the old one keep
					// the old contents.
					onFinish (new DomainPayloadResponse<Dictionary<Guid, LocationGroup>> 
						{
							Code = DomainResponseCode.Success,
							Payload = this._cachedLocationGroups
						});
				}
				return true;
			}

			Action workAction = () => 
			{
				try
				{
					var uri = ElteVan.GUI.Helpers.ApiUrls.GetRetailerLocationGroups();
					var ws = uri.ToString ();
					var content = HttpRestHelpers.ToHttpContent (new GetRetailerGroupsRequest 
						{
							BusinessID = businessID
						});
					var handler = new RequestHandler ();
					var response = handler.Post<GetRetailerGroupsRequest, GetRetailerGroupsResponse>(
						ws,
						content);
					var thisResponse = new DomainPayloadResponse<Dictionary<Guid, LocationGroup>> ();					                                                   
					if(response.Successful) 
					{
						lock (this._cachedGroupsLock)
						{
							// A new dictionary is built instead of clearing the old one, so
							// dictionaries already handed out are not changed. With duplicate
							// GroupIDs, the later item wins through the indexer.
							this._cachedLocationGroups = new Dictionary<Guid, LocationGroup>();
							this._cachedBusinessID = businessID;
							foreach(var item in response.RetailerStoreGroups) {
								this._cachedLocationGroups[item.GroupID] = item;
							}
						}
						thisResponse.Code = DomainResponseCode.Success;
						// Payload is read from the field after the lock is released, so it refers
						// to whatever dictionary the field holds at that moment.
						thisResponse.Payload = this._cachedLocationGroups;
					}
					else 
					{
						// On failure the cache and its business ID are left as they were, so an
						// earlier cached result stays available.
						thisResponse.Code = DomainResponseCode.Error;
						thisResponse.Payload = null;
						thisResponse.ErrorCode = response.ErrorCode.HasValue ? response.ErrorCode.Value : -1;
						thisResponse.Message = response.ErrorMessage;
					}

					// Unlike the other methods, both callbacks are null-checked here, so a null
					// onFinish or onError is simply skipped instead of throwing.
					if(onFinish != null)
						onFinish (thisResponse);
				}
				catch (Exception fail)
				{
					if(onError != null)
						onError (fail);
				}
			};
			return SpawnTask (workAction);
		}

		/// <summary>
		/// groupID is optional and is passed straight into the request. Paging is zero-based, as in
		/// the other list calls.
		/// </summary>
		public bool GetLocations(string businessID, string programID, double? userLatitude, double? userLongitude, double radius, DistanceUOMSystem units, string postalCode, int pageNumber, int itemsPerPage, Action<DomainPayloadResponse<List<Location>>> onFinish, Action<Exception> onError, Guid? groupID = null)
		{
			Action workAction = () => 
			{
				try
				{
					var uri = ElteVan.GUI.Helpers.ApiUrls.GetLocations();
					var ws = uri.ToString ();
					var content = HttpRestHelpers.ToHttpContent (new GetLocationsRequest 
					{
						BusinessID = businessID,
						Skip = pageNumber * itemsPerPage,
						Take = itemsPerPage, 
						Radius = radius,
						RadiusUOM = units,
						DistanceUOMSystem = units,
						PostalCode = postalCode,
						Latitude = userLatitude,
						Longitude = userLongitude,
						ProgramID = programID,
						GroupID = groupID
					});
					var handler = new RequestHandler ();

					var settings = new JsonSerializerSettings();
					IDateTimeZoneProvider tzdbp = NodaTime.DateTimeZoneProviders.Tzdb;
					settings.ConfigureForNodaTime(tzdbp);

					var response = handler.Post<GetLocationsRequest, LocationsResponse>(
						ws,
						content,
						settings
					);
					if(response.Successful) {

						// Each location gets its Group from the cache using only its first
						// GroupID. Locations without group IDs, or whose first ID is not cached,
						// keep Group unset. The cache is not checked against businessID here, so
						// it can hold groups fetched for another business.
						foreach (var location in response.Locations) {
							if (this._cachedLocationGroups != null && location.GroupIDs != null && location.GroupIDs.Count > 0 && this._cachedLocationGroups.ContainsKey(location.GroupIDs[0])) {
								location.Group = this._cachedLocationGroups[location.GroupIDs[0]];
							}
						}

						onFinish(new DomainPayloadResponse<List<Location>>
						{
							Code = DomainResponseCode.Success,
							Payload = response.Locations
						});
					}
					else {
						onFinish(new DomainPayloadResponse<List<Location>> {
							Code = DomainResponseCode.Error,
							ErrorCode = response.ErrorCode.HasValue ? response.ErrorCode.Value : -1,
							Message = response.ErrorMessage,
							Payload = response.Locations
						});
					}
				}
				catch (Exception fail)
				{
					onError (fail);
				}
			};

			return SpawnTask (workAction);
		}
		#endregion

		#region Rewards

		/// <summary>
		/// The price range defaults to 0 through int.MaxValue, which leaves the price filter open
		/// unless the caller narrows it.
		/// </summary>
		public bool GetRewardStore(string businessID, 
			string programID,
			List<string> categoryIDs, 
			int pageNumber,
			int itemsPerPage,
			Action<DomainPayloadResponse<Tuple<List<RewardItem>, List<RewardType>, List<RewardCategory>>>> onFinish,
			Action<Exception> onError,
			int minPrice = 0,
			int maxPrice = int.MaxValue)
		{
			Action workAction = () => {
				try{
					// The user ID is resolved from the Autofac container's IAuthService inside the
					// work action, so it is read when the task runs, not when the call is made.
					var userID = Autofac.ResolutionExtensions.Resolve<IAuthService>(App.Container).UserID;
					var content = HttpRestHelpers.ToHttpContent(new GetStoreRequest {
						BusinessID = businessID,
						ProgramID = programID,
						CategoryIDs = categoryIDs,
						Take = itemsPerPage,
						Skip = itemsPerPage*pageNumber,
						MinimumPrice = minPrice,
						MaximumPrice = maxPrice,
						UserID = userID
						});
					var uri = ElteVan.GUI.Helpers.ApiUrls.GetRewardStore();
					var ws = uri.ToString();
					var handler = new RequestHandler();
					var response = handler.Post<GetStoreRequest, StoreResponse>(ws, content);
					if(response.Successful) {
						// The payload tuple holds the items, item types and categories in that
						// order. The error branch passes the same tuple built from whatever the
						// response held.
						onFinish(new DomainPayloadResponse<Tuple<List<RewardItem>, List<RewardType>, List<RewardCategory>>>{
							Code = DomainResponseCode.Success,
							Payload = new Tuple<List<RewardItem>, List<RewardType>, List<RewardCategory>>(response.Items, response.ItemTypes, response.Categories)
						});
					} 
					else {
						onFinish(new DomainPayloadResponse<Tuple<List<RewardItem>, List<RewardType>, List<RewardCategory>>>{
							Code = DomainResponseCode.Error,
							ErrorCode = response.ErrorCode.HasValue ? response.ErrorCode.Value : -1,
							Message = response.ErrorMessage,
							Payload = new Tuple<List<RewardItem>, List<RewardType>, List<RewardCategory>>(response.Items, response.ItemTypes, response.Categories)
						});
					}
				}
				catch(Exception ex) {
					onError(ex);
				}
			};
			return SpawnTask(workAction);
		}

		#endregion

		#region Events

		public bool GetEventSummaries(string businessID, string programID, DateTime start, DateTime end, double? userLatitude, double? userLongitude, double radius, DistanceUOMSystem system, CalendarEventsQuery query, 
			Action<DomainPayloadResponse<List<CalendarDaySummary>>> onFinish, 
			Action<Exception> onError)
		{
			Action workAction = () => 
			{
				try
				{
					// The start and end bounds, location, radius with its unit system, and query
					// option are forwarded unchanged. The server returns one summary per calendar
					// day.
					var arguments = new GetCalendarSummaryRequest
					{
						BusinessID = businessID,
						ProgramID = programID,
						Start = start,
						End = end,
						Latitude = userLatitude,
						Longitude = userLongitude,
						Radius = radius,
						RadiusUOMSystem = system,
						EventsQueryOption = query
					};
					var content = HttpRestHelpers.ToHttpContent(arguments);
					var uri = ElteVan.GUI.Helpers.ApiUrls.GetEventSummaries();
					var ws = uri.ToString();
					var handler = new RequestHandler();
					var response = handler.Post<GetCalendarSummaryRequest, GetCalendarSummaryResponse>(ws, content);
					if(response.Successful) {
						onFinish(new DomainPayloadResponse<List<CalendarDaySummary>>{
							Code = DomainResponseCode.Success,
							Payload = response.DaySummaries
						});
					}
					else {
						onFinish(new DomainPayloadResponse<List<CalendarDaySummary>>{
							Code = DomainResponseCode.Error,
							ErrorCode = response.ErrorCode.HasValue ? response.ErrorCode.Value : -1,
							Message = response.ErrorMessage,
							Payload = response.DaySummaries
						});
					}
				}
				catch(Exception ex) {
					onError(ex);
				}
			};
			return SpawnTask(workAction);
		}

		/// <summary>
		/// modifyMultiDayStart defaults to false. When it is set, events that began before today
		/// have their Start moved forward to today after a successful fetch.
		/// </summary>
		public bool GetEvents(string businessID, string programID, DateTime start, DateTime end, double? userLatitude, double? userLongitude, double radius, DistanceUOMSystem system, CalendarEventsQuery query, bool featuredOnly,
			int pageNumber, 
			int itemsPerPage,
			Action<DomainPayloadResponse<List<Event>>> onFinish, 
			Action<Exception> onError,
			bool modifyMultiDayStart = false)
		{
			Action workAction = () => 
			{
				try
				{
					var arguments = new GetEventsRequest
					{
						BusinessID = businessID,
						ProgramID = programID,
						Start = start,
						End = end,
						Take = itemsPerPage,
						Skip = pageNumber*itemsPerPage,
						Latitude = userLatitude,
						Longitude = userLongitude,
						Radius = radius,
						RadiusUOMSystem = system,
						EventsQueryOption = query,
						FeaturesOnly = featuredOnly
					};
					var content = HttpRestHelpers.ToHttpContent(arguments);
					var uri = ElteVan.GUI.Helpers.ApiUrls.GetEvents();
					var ws = uri.ToString();
					var handler = new RequestHandler();
					var response = handler.Post<GetEventsRequest, GetEventsResponse>(ws, content);
					if(response.Successful) {
						// This runs only on success with a non-null event list. Today's midnight
						// is taken from UTC. Any event whose Start date falls before it gets Start
						// set to that midnight: an event that began two days ago at 18:00 now
						// starts today at 00:00, while one starting today at 09:00 is left alone
						// because its date equals midnight today.
						if (modifyMultiDayStart && response.Events != null) 
						{
							var todayDay = DateTime.UtcNow.DayOfYear;
							var todayUtcShort = DateTime.UtcNow;
							var midnightToday = new DateTime (todayUtcShort.Year, todayUtcShort.Month, todayUtcShort.Day);
							foreach (var item in response.Events) 
							{
								var itemDay = item.Start.DayOfYear;
								if (item.Start.Date < midnightToday) 
								{
									item.Start = midnightToday;
								}
							}
						}
						onFinish(new DomainPayloadResponse<List<Event>>{
							Code = DomainResponseCode.Success,
							Payload = response.Events
						});
					}
					else {
						onFinish(new DomainPayloadResponse<List<Event>>{
							Code = DomainResponseCode.Error,
							ErrorCode = response.ErrorCode.HasValue ? response.ErrorCode.Value : -1,
							Message = response.ErrorMessage,
							Payload = response.Events
						});
					}
				}
				catch(Exception ex) {
					onError(ex);
				}
			};
			return SpawnTask(workAction);
		}

		#endregion

		#region Beacons
		public bool GetClosestBeacons(string businessID, int numberOfBeacons, double userLatitude, double userLongitude, Action<ElteVan.Domain.DTO.Core.DomainPayloadResponse<System.Collections.Generic.List<ElteVan.Domain.DTO.Business.V2.Beacon>>> onFinish, Action<Exception> onError)
		{
			// The log line is written on the calling thread before the task is spawned.
			App.LoggerService.WriteMessage ("GetClosestBeacons...");
			Action workAction = () => 
			{
				try
				{
					// Convert.ToDecimal throws OverflowException for NaN, infinite or out-of-range
					// coordinates. That exception is caught below and reported through onError.
					var rawrequest = new GetClosestBeaconsRequest
					{
						BusinessID = businessID,
						Latitude = Convert.ToDecimal(userLatitude),
						Longitude = Convert.ToDecimal(userLongitude),
						HowMany = numberOfBeacons
					};
					var request = HttpRestHelpers.ToHttpContent(rawrequest);
					var uri = ElteVan.GUI.Helpers.ApiUrls.GetClosestBeacons();
					var ws = uri.ToString();
					var handler = new RequestHandler();
					var response = handler.Post<GetClosestBeaconsRequest, GetClosestBeaconsResponse>(ws, request);
					if(response.Successful) {
						// A null beacon list on success is replaced with an empty list, so success
						// callbacks get a list. The error branch always sends a null payload.
						onFinish(new ElteVan.Domain.DTO.Core.DomainPayloadResponse<System.Collections.Generic.List<ElteVan.Domain.DTO.Business.V2.Beacon>>{
							Code = ElteVan.Domain.DTO.Core.DomainResponseCode.Success,
							Payload = (response.Beacons != null)  ? response.Beacons : new System.Collections.Generic.List<ElteVan.Domain.DTO.Business.V2.Beacon>()
						});
					}
					else {
						onFinish(new ElteVan.Domain.DTO.Core.DomainPayloadResponse<System.Collections.Generic.List<ElteVan.Domain.DTO.Business.V2.Beacon>>{
							Code = ElteVan.Domain.DTO.Core.DomainResponseCode.Error,
							ErrorCode = response.ErrorCode.HasValue ? response.ErrorCode.Value : -1,
							Message = response.ErrorMessage,
							Payload = null
						});
					}
				}
				catch(Exception ex) {
					onError(ex);
				}
			};
			return SpawnTask(workAction);
			}
		#endregion

		/// <summary>
		/// Blocks the calling thread for about one second, then invokes completion on that same
		/// thread. Any exception, including one thrown by completion, is logged and swallowed, so
		/// the caller is never told about it.
		/// </summary>
		public void Delay<T>(T payload, Action<T> completion)
		{
				try 
				{	
					var delay = Task.Delay (1000);
					// Wait returns false when the timeout expires first, and the method then
					// carries on to call completion regardless of that result.
					delay.Wait(1001);
					completion (payload);
				}
				catch(Exception ex) 
				{
					App.LoggerService.WriteMessage ("Something blew up: " + ex);
				}
			}

	}
}
