/*
 * Shows a business's events as a grouped, infinitely scrolling list with one group per calendar
 * day. PageLoadHandler fetches the current business and resolves IBusinessService and
 * ILocationService from App.Container. It then requests one page of events between StartTime and
 * EndTime, and passes the device position only when location is enabled. On the main thread each
 * returned event is placed through GetGroupForItem: events for days already shown go straight into
 * their existing group, and only groups not yet in ModelContent are handed to onFinish. Failures
 * are broadcast through MessagingCenter under the APIError or APIException key instead of reaching
 * onFinish.
 */
using System;
using Autofac;
using Xamarin.Forms;
using ElteVan.Mobile.Localization;

// Domain Objects
using ElteVan.Domain;
using ElteVan.Domain.DTO.Business.V2;
using ElteVan.Domain.DTO.Core;
using ElteVan.Domain.DTO.User.V2;

// Task Services
using ElteVan.Domain.Services.Contracts.V2;

// GUI
using ElteVan.GUI.Views;
using ElteVan.GUI.Contracts;
using ElteVan.GUI.Services.Contracts;
using System.Collections.Generic;

namespace ElteVan.Template.Feature.Events
{
	public class EventGroupList : InfiniteListViewGrouped<ListViewGroup<ElteVan.Domain.DTO.Business.V2.Event>, ElteVan.Domain.DTO.Business.V2.Event>
	{
		/// <summary>
		/// Both fields stay at DateTime.MinValue until first read, and the getters treat that value
		/// as not yet computed.
		/// </summary>
		private DateTime _startTime;
		private DateTime _endTime;

		public EventGroupList () : base ()
		{
			// The page size comes from Constants.EventItemsPerPage and is passed to GetEvents as
			// itemsPerPage.
			this.ItemsPerLoad = Constants.EventItemsPerPage;
			this.HasUnevenRows = true;
			this.RowHeight = 60;
		}

		/// <summary>
		/// Midnight of the current UTC day, computed once and then kept, so a list left open past
		/// midnight keeps the earlier start.
		/// </summary>
		public DateTime StartTime
		{
			get {
				if (_startTime == DateTime.MinValue)
				{
					var toDay = DateTime.UtcNow;
					_startTime = new DateTime(toDay.Year, toDay.Month, toDay.Day);
				}
				return _startTime;
			}
		}

		/// <summary>
		/// StartTime plus six months, fixed once read; AddMonths clamps the day, so a start on the
		/// 31st can end on the 30th.
		/// </summary>
		public DateTime EndTime
		{
			get {
				if (_endTime == DateTime.MinValue)
				{
					_endTime = this.StartTime.AddMonths(6); 
				}
				return _endTime;
			}
		}

		protected override void PageLoadHandler (int pageNum, Action<List<ListViewGroup<Event>>, bool> onFinish)
		{

			// All the work runs inside the current-business callback; the request uses
			// Programs[0], so the business needs at least one program.
			App.GetCurrentBusiness( businessDetail => 
				{
					var bService = App.Container.Resolve<IBusinessService>();

					var lService = App.Container.Resolve<ILocationService>();

					double? lat = null;
					double? lon = null;

					// When location services are off, lat and lon stay null and are passed to
					// GetEvents as null.
					if (lService.IsEnabled()) {
						lat = lService.GetLat();
						lon = lService.GetLon();
					}

					// get events for business
					bService.GetEvents(
						businessDetail.ID,
						businessDetail.Programs[0].ID,
						this.StartTime,
						this.EndTime,
						lat,
						lon,
						Constants.InterestRadius,
						DistanceUOMSystem.Metric,
						CalendarEventsQuery.All,
						false,
						pageNum,
						this.ItemsPerLoad,
						(eventResponse) => Device.BeginInvokeOnMainThread( () =>
							{
								// On a failed code the response is broadcast, and onFinish is not
								// called for this page.
								if(eventResponse.Code == DomainResponseCode.Success)
								{
									// if the response was successful, create a new 
									// list to hold the page's results
									var newGroups = new List<ListViewGroup<Event>>();

									// we need to group it!
									foreach(var e in eventResponse.Payload)
									{
										// isNew means the day has no group in ModelContent yet;
										// several events of one new day on the same page each get
										// a fresh group, so newGroups is searched with Equals to
										// avoid adding that day twice.
										var isNew = false;
										var group = this.GetGroupForItem(e, out isNew);

										if(isNew)
										{
											var found = false;
											foreach(var g in newGroups)
											{
												if(g.Equals(group))
												{
													found = true;
													// then add e to g
													g.Add(e);
												}
											}

											if(!found)
											{
												// if it wasn't found, add it
												newGroups.Add(group);
											}
										}

										// add e to group
										group.Add(e);
									}

									onFinish ( newGroups, true);
								}
								else
								{
									MessagingCenter.Send<object, DomainResponse>(this, Constants.APIError, eventResponse);
								}
							}),

						(eventException) => {

							// message center!
							MessagingCenter.Send<object, Exception>(this, Constants.APIException, eventException);
						},
						true
					);
				});
			}

		/// <summary>
		/// Builds a candidate group titled with the event start as an upper-cased weekday plus
		/// month/day, or with the localized Today text when the start date equals the current UTC
		/// date. If a ModelContent group Equals the candidate, that group is returned with isNew
		/// false; otherwise the fresh, still empty group is returned with isNew true. Items that
		/// are not Events throw.
		/// </summary>
		public override ListViewGroup<Event> GetGroupForItem (object item, out bool isNew)
		{
			var e = item as Event;

			if (e == null)
			{
				throw new Exception("EventGroupList: item is not an Event");
			}
				
			var newGroup = new ListViewGroup<Event>();
			newGroup.Title = e.Start.ToString ("dddd, M/d").ToUpper();

			var t = DateTime.UtcNow;

			if (t.Date == e.Start.Date)
			{
				newGroup.Title = AppResources.Today.ToUpper ();
			}

			foreach (ListViewGroup<Event> grp in this.ModelContent) 
			{
				if (grp.Equals (newGroup)) 
				{

					isNew = false;
					return grp;
				}
			}
			isNew = true;
			return newGroup;
		}
	}
}
